using System.Collections.Generic;
using Dominio.ModuloGeral;

namespace Aplicacao.AppConsumidor.BandeirasTarifariasMensais
{
    public interface IAplicBandeiraTarifariaMensal
    {
        BandeiraTarifaria RecuperarBandeiraTarifariaMesAtual();
    }
}

namespace Aplicacao.AppConsumidor.CalendarioLeiturasMensais
{
    public interface IAplicCalendarioLeituraMensal
    {
        List<CalendarioLeitura> RecuperarTodosPorCalendario(long codigoUc);
    }
}

namespace Aplicacao.AppConsumidor.HistoricosDeConsumos
{
    public interface IAplicHistoricoDeConsumo
    {
        object RecuperarHistoricoDeConsumo(int qtdAnos, long codigoUc, int codigoConsumidor);
    }
}

namespace Aplicacao.AppConsumidor.HistoricosDeSolicitacoes
{
    public interface IAplicHistoricoSolicitacoes
    {
        List<Atendimento> RecuperarHistoricoSolicitacoes(int qtdServicos, long? codigoUc, int? codigoConsumidor);
    }
}

namespace Aplicacao.AppConsumidor.Notificacoes
{
    public interface IAplicNotificacao
    {
        List<Notificacao> RecuperaNotificacoes(long codigoUc);
    }
}

namespace Aplicacao.AppConsumidor.UcsMobiles
{
    public interface IAplicUcSemEnergia
    {
        bool VerificarSeUCJaEstaSemEnergia(long codigoUc);
    }
}
