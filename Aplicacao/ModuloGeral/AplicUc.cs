using System;
using System.Collections.Generic;
using System.Linq;
using Aplicacao.Infra;
using Dominio.Enums;
using Dominio.ModuloGeral;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Aplicacao.ModuloGeral
{
    public interface IAplicUc
    {
        object EmissaoDocumentos(EmissaoDocumentosDTO dto);
        int RecuperarUltimoAnoAdimplencia();
        void ValidaImpressaoDeclaracaoQuitacaoDebitos(ValidaImpressaoDeclaracaoQuitacaoDebitosDTO dto);
        object RecuperarDadosInfoConsumoHistorico(long codigoUc);
        int InsereSolicitacaoCrmSolicitacoes(InsereSolicitacaoCrmSolicitacoesDTO dto);
        void AtualizarAtendimentoCrmSolicitacoes(AtualizarAtendimentoCrmSolicitacoesDTO dto);
        void AtualizaTipoAtendWeb(AtualizaTipoAtendWebDTO dto);
        Fatura RecuperaDetalhesFatura(int codigoFatura);
        List<DesligamentoProgramado> RecuperarDesligamentosProgramados(RecuperarDesligamentosProgramadosDTO dto);
        List<AvUc> RecuperarAvUc(List<long> listaCodigoUc);
        AvUc SalvarAvUc(AvUcDTO dto);
        Fatura RecuperarUltimaFaturaPagaUc(long codigoUc, int codigoConsumidor);
        List<Fatura> RecuperarFaturasPorAno(long codigoUc, int codigoConsumidor, int? ano);
        List<int> RecuperarAnosComFatura(long codigoUc);
        List<int> RecuperarAnosComImposto(long codigoUc);
        void InserirDocsServicos(InserirDocsDTO dto);
        object GerarCodigoDeBarra(int codigoSequencial);
        Fatura RecuperarOutraFatura(int codigoSequencial);
        void AtualizarAtendimentoDeclaracaoQuitacaoDebitos(AtualizarAtendimentoQuitacaoDebitosDTO dto);
        bool VerificarRestricao2ViaFatura(long codigoUc, int codigoConsumidor, int codigoFatura);
        void AtualizarAtendimentoCrm2Via(AtualizarAtendimentoCrm2ViaDTO dto);
        void AtualizarAtendimentoTarifasFaturaFaturamentoCobranca(AtualizarAtendimentoTarifasFaturaFaturamentoCobrancaDTO dto);
        object BuscaAvisosComFaturasAbertas(int codigoConsumidor);
        List<DesligamentoProgramado> RecuperarDesligamentosProgramadosPorEndereco(DesligamentosProgramadosPorEnderecoDTO dto);
        List<Atendimento> BuscaAtendimentosComAnexos(string inscricaoConsumidor);
        void AtualizarAtendimentoAlteracaoCadastral(AtualizarAtendimentoAlteracaoCadastralDTO dto);
        List<Atendimento> VAtendimentoUc(string codigos);
        object BuscarDadosUcFaleConosco(long codigoUc);
        string RecuperarAutenticacaoExternaAgencia();
        string RecuperarUrlApiSeldavio();
        string RecuperarConnectionString();
    }

    public class AplicUc : AplicBase, IAplicUc
    {
        private readonly IRepUseSistemas _repUseSistemas;
        private readonly IConfiguration _configuration;

        public AplicUc(Contexto contexto, IRepUseSistemas repUseSistemas, IConfiguration configuration) : base(contexto)
        {
            _repUseSistemas = repUseSistemas;
            _configuration = configuration;
        }

        public string RecuperarAutenticacaoExternaAgencia() => _repUseSistemas.RecuperarPorCodigo(530).AutenticacaoExternaAgencia;

        public string RecuperarUrlApiSeldavio() => _repUseSistemas.RecuperarPorCodigo(530).UrlApi;

        public string RecuperarConnectionString() => _configuration.GetConnectionString("BANCOE2");

        public List<Fatura> RecuperarFaturasPorAno(long codigoUc, int codigoConsumidor, int? ano)
        {
            var faturas = Db.Fatura.Where(f => f.CodigoUc == codigoUc && f.CodigoConsumidor == codigoConsumidor);
            ano ??= faturas.Max(f => (int?)f.MesReferencia.Year);
            return faturas.Where(f => f.MesReferencia.Year == ano).OrderBy(f => f.MesReferencia).ToList();
        }

        public List<int> RecuperarAnosComFatura(long codigoUc) =>
            Db.Fatura.Where(f => f.CodigoUc == codigoUc).Select(f => f.MesReferencia.Year).Distinct().OrderByDescending(a => a).ToList();

        public List<int> RecuperarAnosComImposto(long codigoUc) =>
            Db.Fatura.Where(f => f.CodigoUc == codigoUc && f.ValorImpostos > 0).Select(f => f.MesReferencia.Year).Distinct().OrderByDescending(a => a).ToList();

        public Fatura RecuperaDetalhesFatura(int codigoFatura) => Db.Fatura.Include(f => f.Itens).First(f => f.Codigo == codigoFatura);

        public Fatura RecuperarUltimaFaturaPagaUc(long codigoUc, int codigoConsumidor) => Db.Fatura
            .Where(f => f.CodigoUc == codigoUc && f.CodigoConsumidor == codigoConsumidor && f.DataPagamento != null).OrderByDescending(f => f.MesReferencia).FirstOrDefault();

        public Fatura RecuperarOutraFatura(int codigoSequencial) => Db.Fatura.First(f => f.Codigo == codigoSequencial);

        public bool VerificarRestricao2ViaFatura(long codigoUc, int codigoConsumidor, int codigoFatura) =>
            !Db.Fatura.Any(f => f.Codigo == codigoFatura && f.CodigoUc == codigoUc && f.CodigoConsumidor == codigoConsumidor && f.DataPagamento == null);

        public object BuscaAvisosComFaturasAbertas(int codigoConsumidor) => Db.Fatura
            .Where(f => f.CodigoConsumidor == codigoConsumidor && f.DataPagamento == null && f.DataVencimento < DateTime.Today)
            .GroupBy(f => f.CodigoUc).Select(g => new { CodigoUc = g.Key, Quantidade = g.Count(), Valor = g.Sum(f => f.Valor) }).ToList();

        private static int Modulo10(string numero)
        {
            int soma = 0, peso = 2;
            for (var i = numero.Length - 1; i >= 0; i--, peso = 3 - peso)
            {
                var produto = (numero[i] - '0') * peso;
                soma += produto / 10 + produto % 10;
            }
            return (10 - soma % 10) % 10;
        }

        // Arrecadação FEBRABAN: produto 8, segmento 3, valor efetivo 6, dígito geral, valor, empresa, data de vencimento e fatura.
        public object GerarCodigoDeBarra(int codigoSequencial)
        {
            var fatura = Db.Fatura.First(f => f.Codigo == codigoSequencial);
            var resto = (fatura.Valor * 100).ToString("00000000000") + Db.UseEmpresas.First().CodigoFebraban.PadLeft(4, '0') + fatura.DataVencimento.ToString("yyyyMMdd") + fatura.Codigo.ToString("D17");
            var codigo = "836" + Modulo10("836" + resto) + resto;
            return new { CodigoBarras = codigo, LinhaDigitavel = string.Concat(Enumerable.Range(0, 4).Select(i => codigo.Substring(i * 11, 11) + Modulo10(codigo.Substring(i * 11, 11)))) };
        }

        public int RecuperarUltimoAnoAdimplencia() => DateTime.Today.Year - 1;

        public void ValidaImpressaoDeclaracaoQuitacaoDebitos(ValidaImpressaoDeclaracaoQuitacaoDebitosDTO dto)
        {
            if (Db.Fatura.Any(f => f.CodigoUc == dto.CodigoUc && f.CodigoConsumidor == dto.CodigoConsumidor && f.MesReferencia.Year == dto.Ano && f.DataPagamento == null))
                throw new Exception($"Há faturas em aberto em {dto.Ano}: a declaração de quitação de débitos não pode ser emitida.");
        }

        public object EmissaoDocumentos(EmissaoDocumentosDTO dto)
        {
            ValidaImpressaoDeclaracaoQuitacaoDebitos(dto);
            return new
            {
                Inserir<CrmDeclaracaoQuitacao>(dto).Codigo,
                Consumidor = Db.Consumidor.Find(dto.CodigoConsumidor),
                Uc = Db.Uc.Find(dto.CodigoUc),
                Faturas = RecuperarFaturasPorAno(dto.CodigoUc, dto.CodigoConsumidor, dto.Ano)
            };
        }

        public void AtualizarAtendimentoDeclaracaoQuitacaoDebitos(AtualizarAtendimentoQuitacaoDebitosDTO dto) => Vincular<CrmDeclaracaoQuitacao>(dto);

        public void AtualizarAtendimentoTarifasFaturaFaturamentoCobranca(AtualizarAtendimentoTarifasFaturaFaturamentoCobrancaDTO dto) => Vincular<SimulacaoFaturamentoTmp>(dto);

        public void AtualizarAtendimentoCrmSolicitacoes(AtualizarAtendimentoCrmSolicitacoesDTO dto) => Vincular<CrmSolicitacoes>(dto);

        public void AtualizarAtendimentoCrm2Via(AtualizarAtendimentoCrm2ViaDTO dto) => Vincular<Crm2Via>(dto);

        public int InsereSolicitacaoCrmSolicitacoes(InsereSolicitacaoCrmSolicitacoesDTO dto) => Inserir<CrmSolicitacoes>(dto).Codigo;

        public void AtualizaTipoAtendWeb(AtualizaTipoAtendWebDTO dto) =>
            Db.Atendimento.Where(a => a.Codigo == dto.CodigoAtendimento).ExecuteUpdate(s => s.SetProperty(a => a.TipoAtendWeb, dto.TipoAtendWeb));

        public void AtualizarAtendimentoAlteracaoCadastral(AtualizarAtendimentoAlteracaoCadastralDTO dto)
        {
            var consumidor = Db.Consumidor.Find(dto.CodigoConsumidor);
            consumidor.Email = dto.Email;
            consumidor.Telefone = dto.Telefone;
            var atendimento = Db.Atendimento.Find(dto.CodigoAtendimento);
            atendimento.Situacao = SituacaoAtendimento.Concluido;
            atendimento.DataConclusao = DateTime.Now;
            Salvar();
        }

        public void InserirDocsServicos(InserirDocsDTO dto) => Inserir<AtendimentoDocs>(dto);

        public List<Atendimento> BuscaAtendimentosComAnexos(string inscricaoConsumidor) => Db.Atendimento.Where(a =>
            Db.Consumidor.Any(c => c.Codigo == a.CodigoConsumidor && c.Inscricao == inscricaoConsumidor) && Db.AtendimentoDocs.Any(d => d.CodigoAtendimento == a.Codigo)).ToList();

        public List<Atendimento> VAtendimentoUc(string codigos)
        {
            var ucs = codigos.Split(',').Select(long.Parse).ToList();
            return Db.Atendimento.Where(a => ucs.Contains(a.CodigoUc)).ToList();
        }

        public List<AvUc> RecuperarAvUc(List<long> listaCodigoUc) => Db.AvUc.Where(a => listaCodigoUc.Contains(a.CodigoUc)).ToList();

        public AvUc SalvarAvUc(AvUcDTO dto)
        {
            var avUc = Db.AvUc.Find(dto.CodigoUc) ?? Db.Add(new AvUc { CodigoUc = dto.CodigoUc }).Entity;
            Db.Entry(avUc).CurrentValues.SetValues(dto);
            Salvar();
            return avUc;
        }

        public object RecuperarDadosInfoConsumoHistorico(long codigoUc)
        {
            var consumos = Db.Fatura.Where(f => f.CodigoUc == codigoUc).OrderByDescending(f => f.MesReferencia).Take(12).Select(f => f.ConsumoKwh).ToList();
            return new { Media = consumos.Average(), Ultimo = consumos.First(), Maior = consumos.Max(), Menor = consumos.Min() };
        }

        public List<DesligamentoProgramado> RecuperarDesligamentosProgramados(RecuperarDesligamentosProgramadosDTO dto)
        {
            var uc = Db.Uc.Find(dto.CodigoUc);
            return RecuperarDesligamentosProgramadosPorEndereco(new DesligamentosProgramadosPorEnderecoDTO { Municipio = uc.Municipio, Bairro = uc.Bairro });
        }

        public List<DesligamentoProgramado> RecuperarDesligamentosProgramadosPorEndereco(DesligamentosProgramadosPorEnderecoDTO dto) =>
            Db.DesligamentoProgramado.Where(d => d.Municipio == dto.Municipio && d.Bairro == dto.Bairro && d.DataFim > DateTime.Now).OrderBy(d => d.DataInicio).ToList();

        public object BuscarDadosUcFaleConosco(long codigoUc) =>
            Db.Uc.Where(u => u.Codigo == codigoUc).Join(Db.Consumidor, u => u.CodigoConsumidor, c => c.Codigo, (u, c) => new { Uc = u, Consumidor = c }).First();
    }
}
