/*
 * Entity Framework Core context for the program's tables: one DbSet per entity, plus model rules
 * set in OnModelCreating. Every entity type that EF's conventions leave without a primary key gets
 * one on its Codigo property. Fatura is tied to its FaturaItem rows through CodigoFatura.
 * RepUseSistemas and the tests' ApiFabrica resolve it as Contexto and cast it back to reach these
 * sets.
 */
using System.Linq;
using Dominio.Atendimentos.NiveisDeTensao;
using Dominio.ChatBot;
using Dominio.ModuloGeral;
using Dominio.ModuloGeral.Contratos;
using Dominio.Usuarios;
using Microsoft.EntityFrameworkCore;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Repositorio
{
    public class ContextoBanco : Contexto
    {
        public ContextoBanco(DbContextOptions options) : base(options) { }

        public DbSet<Consumidor> Consumidor { get; set; }
        public DbSet<Uc> Uc { get; set; }
        public DbSet<Fatura> Fatura { get; set; }
        public DbSet<FaturaItem> FaturaItem { get; set; }
        public DbSet<Atendimento> Atendimento { get; set; }
        public DbSet<AtendimentoDocs> AtendimentoDocs { get; set; }
        public DbSet<CrmSolicitacoes> CrmSolicitacoes { get; set; }
        public DbSet<Crm2Via> Crm2Via { get; set; }
        public DbSet<CrmDeclaracaoQuitacao> CrmDeclaracaoQuitacao { get; set; }
        public DbSet<ContratoAdesao> ContratoAdesao { get; set; }
        public DbSet<CrmLogsImpressao> CrmLogsImpressao { get; set; }
        public DbSet<CrmNivelDeTensao> CrmNivelDeTensao { get; set; }
        public DbSet<SolicitacaoFornecimento> SolicitacaoFornecimento { get; set; }
        public DbSet<CrmUcAdd> CrmUcAdd { get; set; }
        public DbSet<CrmUcAddDocs> CrmUcAddDocs { get; set; }
        public DbSet<AvUc> AvUc { get; set; }
        public DbSet<Usuario> Usuario { get; set; }
        public DbSet<UsuarioToken> UsuarioToken { get; set; }
        public DbSet<LogConexao> LogConexao { get; set; }
        public DbSet<BandeiraTarifaria> BandeiraTarifaria { get; set; }
        public DbSet<CalendarioLeitura> CalendarioLeitura { get; set; }
        public DbSet<Notificacao> Notificacao { get; set; }
        public DbSet<DesligamentoProgramado> DesligamentoProgramado { get; set; }
        public DbSet<MicrogeracaoHistorico> MicrogeracaoHistorico { get; set; }
        public DbSet<ParamCrm> ParamCrm { get; set; }
        public DbSet<UseEmpresas> UseEmpresas { get; set; }
        public DbSet<UseSistemas> UseSistemas { get; set; }
        public DbSet<TarifasIlpParam> TarifasIlpParam { get; set; }
        public DbSet<Tarifa> Tarifa { get; set; }
        public DbSet<SimulacaoFaturamentoTmp> SimulacaoFaturamentoTmp { get; set; }
        public DbSet<AtendChatBot> AtendChatBot { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // This runs after EF has found the entity types from the DbSet properties, so it sees
            // all of them. Types whose key a convention already found are skipped. FindProperty
            // returns null for a type that has no Codigo property.
            foreach (var entidade in modelBuilder.Model.GetEntityTypes().Where(e => e.FindPrimaryKey() == null))
                entidade.SetPrimaryKey(entidade.FindProperty("Codigo"));
            // FaturaItem has no navigation back to Fatura, so WithOne() is empty. CodigoFatura
            // references Fatura's primary key, which is Codigo when the loop above set it, so a
            // Fatura's Itens are the FaturaItem rows whose CodigoFatura equals that key.
            modelBuilder.Entity<Fatura>().HasMany(f => f.Itens).WithOne().HasForeignKey(i => i.CodigoFatura);
        }
    }
}
