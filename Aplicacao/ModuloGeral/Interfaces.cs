using System.Collections.Generic;
using Dominio.ModuloGeral;
using Dominio.ModuloGeral.Contratos;
using Seldavio.NetCore.Domain.Base.Interfaces;

namespace Aplicacao.ModuloGeral
{
    public interface IAplicSimulacaoFaturamentoTmp
    {
        SimulacaoFaturamentoTmp SimulacaoFaturamento(SimulacaoFaturamentoDTO dto);
    }

    public class InserirSolicitacaoFornecimentoDTO : SolicitacaoFornecimento { }

    public interface IAplicSolicitacaoFornecimento
    {
        void Inserir(InserirSolicitacaoFornecimentoDTO dto);
    }

    public interface IAplicCrmUcAdd : IAplicListaBase<CrmUcAddView>
    {
        void InserirCrmUcAdd(CrmUcAdd dto);
        void InserirCrmUcAddDocs(AdcionarCrmUcAddAnexosDTO dto);
    }

    public interface IAplicUcMicrogeracao
    {
        object BuscaDadosSaldoGd(long codigoUc, string ucVinculada);
        object BuscaDadosSaldoGdVinculadas(List<UcMicrogeracaoVinc> lista);
        List<MicrogeracaoHistorico> BuscaDadosHistoricoGeracao(long codigoUc);
        List<MicrogeracaoHistorico> BuscaDadosHistoricoGeracaoConsumo(long codigoUc);
    }
}

namespace Aplicacao.ModuloGeral.Contratos
{
    public interface IAplicContratoAdesaoImpressao
    {
        List<ContratoAdesao> RecuperarContratosPendentesDeImpressaoCrm(long codigoUc, int codigoConsumidor);
        void ConfirmarImpressaoContratoAneel(ConfirmarImpressaoContratoAneelDTO dto);
        void AtualizarAtendimentoImpressaoContratoAneel(AtualizarAtendimentoImpressaoContratoAneelDTO dto);
    }
}
