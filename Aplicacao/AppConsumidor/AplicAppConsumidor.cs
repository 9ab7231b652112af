using System;
using System.Collections.Generic;
using System.Linq;
using Aplicacao.Infra;
using Dominio.Enums;
using Dominio.ModuloGeral;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Aplicacao.AppConsumidor.BandeirasTarifariasMensais
{
    public interface IAplicBandeiraTarifariaMensal
    {
        BandeiraTarifaria RecuperarBandeiraTarifariaMesAtual();
    }

    public class AplicBandeiraTarifariaMensal : AplicBase, IAplicBandeiraTarifariaMensal
    {
        public AplicBandeiraTarifariaMensal(Contexto contexto) : base(contexto) { }

        public BandeiraTarifaria RecuperarBandeiraTarifariaMesAtual() => Db.BandeiraTarifaria.FirstOrDefault(b => b.MesReferencia == new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
    }
}

namespace Aplicacao.AppConsumidor.CalendarioLeiturasMensais
{
    public interface IAplicCalendarioLeituraMensal
    {
        List<CalendarioLeitura> RecuperarTodosPorCalendario(long codigoUc);
    }

    public class AplicCalendarioLeituraMensal : AplicBase, IAplicCalendarioLeituraMensal
    {
        public AplicCalendarioLeituraMensal(Contexto contexto) : base(contexto) { }

        public List<CalendarioLeitura> RecuperarTodosPorCalendario(long codigoUc) => Db.CalendarioLeitura
            .Where(c => Db.Uc.Any(u => u.Codigo == codigoUc && u.CodigoCalendario == c.CodigoCalendario)).OrderBy(c => c.DataLeitura).ToList();
    }
}

namespace Aplicacao.AppConsumidor.HistoricosDeConsumos
{
    public interface IAplicHistoricoDeConsumo
    {
        object RecuperarHistoricoDeConsumo(int qtdAnos, long codigoUc, int codigoConsumidor);
    }

    public class AplicHistoricoDeConsumo : AplicBase, IAplicHistoricoDeConsumo
    {
        public AplicHistoricoDeConsumo(Contexto contexto) : base(contexto) { }

        public object RecuperarHistoricoDeConsumo(int qtdAnos, long codigoUc, int codigoConsumidor) => Db.Fatura
            .Where(f => f.CodigoUc == codigoUc && f.CodigoConsumidor == codigoConsumidor && f.MesReferencia > DateTime.Today.AddYears(-qtdAnos))
            .OrderBy(f => f.MesReferencia).Select(f => new { f.MesReferencia, f.ConsumoKwh, f.Valor }).ToList();
    }
}

namespace Aplicacao.AppConsumidor.HistoricosDeSolicitacoes
{
    public interface IAplicHistoricoSolicitacoes
    {
        List<Atendimento> RecuperarHistoricoSolicitacoes(int qtdServicos, long? codigoUc, int? codigoConsumidor);
    }

    public class AplicHistoricoSolicitacoes : AplicBase, IAplicHistoricoSolicitacoes
    {
        public AplicHistoricoSolicitacoes(Contexto contexto) : base(contexto) { }

        public List<Atendimento> RecuperarHistoricoSolicitacoes(int qtdServicos, long? codigoUc, int? codigoConsumidor) => Db.Atendimento
            .Where(a => (codigoUc == null || a.CodigoUc == codigoUc) && (codigoConsumidor == null || a.CodigoConsumidor == codigoConsumidor))
            .OrderByDescending(a => a.DataAbertura).Take(qtdServicos).ToList();
    }
}

namespace Aplicacao.AppConsumidor.Notificacoes
{
    public interface IAplicNotificacao
    {
        List<Notificacao> RecuperaNotificacoes(long codigoUc);
    }

    public class AplicNotificacao : AplicBase, IAplicNotificacao
    {
        public AplicNotificacao(Contexto contexto) : base(contexto) { }

        public List<Notificacao> RecuperaNotificacoes(long codigoUc) =>
            Db.Notificacao.Where(n => (n.CodigoUc == null || n.CodigoUc == codigoUc) && n.DataInicio <= DateTime.Now && n.DataFim >= DateTime.Now).ToList();
    }
}

namespace Aplicacao.AppConsumidor.UcsMobiles
{
    public interface IAplicUcSemEnergia
    {
        bool VerificarSeUCJaEstaSemEnergia(long codigoUc);
    }

    public class AplicUcSemEnergia : AplicBase, IAplicUcSemEnergia
    {
        public AplicUcSemEnergia(Contexto contexto) : base(contexto) { }

        public bool VerificarSeUCJaEstaSemEnergia(long codigoUc) =>
            Db.Atendimento.Any(a => a.CodigoUc == codigoUc && a.Tipo == TipoAtendimento.FaltaDeEnergia && a.Situacao == SituacaoAtendimento.Aberto);
    }
}
