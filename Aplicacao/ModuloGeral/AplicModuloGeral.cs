using System;
using System.Collections.Generic;
using System.Linq;
using Aplicacao.AppConsumidor.BandeirasTarifariasMensais;
using Aplicacao.Infra;
using Dominio.ModuloGeral;
using Dominio.ModuloGeral.Contratos;
using Microsoft.EntityFrameworkCore;
using Seldavio.NetCore.Domain.Base.Interfaces;
using Seldavio.NetCore.Repositorio.Base.Contextos;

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
        object BuscaDadosHistoricoGeracao(long codigoUc);
        object BuscaDadosHistoricoGeracaoConsumo(long codigoUc);
    }

    public class AplicSimulacaoFaturamentoTmp : AplicBase, IAplicSimulacaoFaturamentoTmp
    {
        private readonly IAplicBandeiraTarifariaMensal _aplicBandeiraTarifariaMensal;

        public AplicSimulacaoFaturamentoTmp(Contexto contexto, IAplicBandeiraTarifariaMensal aplicBandeiraTarifariaMensal) : base(contexto) =>
            _aplicBandeiraTarifariaMensal = aplicBandeiraTarifariaMensal;

        public SimulacaoFaturamentoTmp SimulacaoFaturamento(SimulacaoFaturamentoDTO dto)
        {
            var uc = dto.CodigoUc == null ? null : Db.Uc.Find(dto.CodigoUc);
            var simulacao = new SimulacaoFaturamentoTmp { CodigoUc = dto.CodigoUc, Classe = uc?.Classe ?? dto.Classe.Value, CodigoRegiao = uc?.CodigoRegiao ?? dto.CodigoRegiao.Value, ConsumoKwh = dto.ConsumoKwh };
            var tarifa = Db.Tarifa.First(t => t.Classe == simulacao.Classe);
            simulacao.ValorEnergia = Math.Round(dto.ConsumoKwh * tarifa.ValorKwh, 2);
            simulacao.ValorBandeira = Math.Round(dto.ConsumoKwh * (_aplicBandeiraTarifariaMensal.RecuperarBandeiraTarifariaMesAtual()?.ValorAdicional ?? 0), 2);
            simulacao.ValorImpostos = Math.Round((simulacao.ValorEnergia + simulacao.ValorBandeira) * tarifa.AliquotaImpostos / (1 - tarifa.AliquotaImpostos), 2);
            simulacao.ValorIluminacaoPublica = Db.TarifasIlpParam.Where(t => t.CodigoRegiao == simulacao.CodigoRegiao).Select(t => t.Valor).FirstOrDefault();
            simulacao.ValorTotal = simulacao.ValorEnergia + simulacao.ValorBandeira + simulacao.ValorImpostos + simulacao.ValorIluminacaoPublica;
            Salvar(simulacao);
            return simulacao;
        }
    }

    public class AplicSolicitacaoFornecimento : AplicBase, IAplicSolicitacaoFornecimento
    {
        public AplicSolicitacaoFornecimento(Contexto contexto) : base(contexto) { }

        public void Inserir(InserirSolicitacaoFornecimentoDTO dto) => Inserir<SolicitacaoFornecimento>(dto);
    }

    public class AplicCrmUcAdd : AplicBase, IAplicCrmUcAdd
    {
        public AplicCrmUcAdd(Contexto contexto) : base(contexto) { }

        public List<CrmUcAddView> RecuperarLista() => Db.CrmUcAdd.Select(c => new CrmUcAddView
        {
            Codigo = c.Codigo, CodigoUc = c.CodigoUc, Inscricao = c.Inscricao, Email = c.Email, Data = c.Data,
            QuantidadeAnexos = Db.CrmUcAddDocs.Count(d => d.CodigoCrmUcAdd == c.Codigo)
        }).ToList();

        public void InserirCrmUcAdd(CrmUcAdd dto) => Inserir<CrmUcAdd>(dto);

        public void InserirCrmUcAddDocs(AdcionarCrmUcAddAnexosDTO dto) => Inserir<CrmUcAddDocs>(dto);
    }

    public class AplicUcMicrogeracao : AplicBase, IAplicUcMicrogeracao
    {
        public AplicUcMicrogeracao(Contexto contexto) : base(contexto) { }

        private MicrogeracaoHistorico UltimoSaldo(long codigoUc, long? codigoUcGeradora) => Db.MicrogeracaoHistorico
            .Where(m => m.CodigoUc == codigoUc && (codigoUcGeradora == null || m.CodigoUcGeradora == codigoUcGeradora)).OrderByDescending(m => m.MesReferencia).FirstOrDefault();

        private IQueryable<MicrogeracaoHistorico> Historico(long codigoUc) => Db.MicrogeracaoHistorico.Where(m => m.CodigoUc == codigoUc).OrderBy(m => m.MesReferencia);

        public object BuscaDadosSaldoGd(long codigoUc, string ucVinculada) => UltimoSaldo(codigoUc, string.IsNullOrEmpty(ucVinculada) ? null : long.Parse(ucVinculada));

        public object BuscaDadosSaldoGdVinculadas(List<UcMicrogeracaoVinc> lista) => lista.Select(v => UltimoSaldo(v.CodigoUc, v.CodigoUcGeradora)).ToList();

        public object BuscaDadosHistoricoGeracao(long codigoUc) =>
            Historico(codigoUc).Select(m => new { m.MesReferencia, m.EnergiaGerada, m.EnergiaInjetada, m.SaldoCreditos }).ToList();

        public object BuscaDadosHistoricoGeracaoConsumo(long codigoUc) =>
            Historico(codigoUc).Select(m => new { m.MesReferencia, m.EnergiaGerada, m.EnergiaConsumida }).ToList();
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

    public class AplicContratoAdesaoImpressao : AplicBase, IAplicContratoAdesaoImpressao
    {
        public AplicContratoAdesaoImpressao(Contexto contexto) : base(contexto) { }

        public List<ContratoAdesao> RecuperarContratosPendentesDeImpressaoCrm(long codigoUc, int codigoConsumidor) =>
            Db.ContratoAdesao.Where(c => c.CodigoUc == codigoUc && c.CodigoConsumidor == codigoConsumidor && c.DataImpressao == null).ToList();

        public void ConfirmarImpressaoContratoAneel(ConfirmarImpressaoContratoAneelDTO dto) =>
            Db.ContratoAdesao.Where(c => c.Codigo == dto.Codigo).ExecuteUpdate(s => s.SetProperty(c => c.DataImpressao, DateTime.Now));

        public void AtualizarAtendimentoImpressaoContratoAneel(AtualizarAtendimentoImpressaoContratoAneelDTO dto) => Vincular<ContratoAdesao>(dto);
    }
}
