using System;
using System.Collections.Generic;
using Aplicacao.Infra;
using Dominio.ModuloGeral;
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

        // Os demais membros são escritos pelas issues de faturas, atendimentos e app do consumidor.
        public object EmissaoDocumentos(EmissaoDocumentosDTO dto) => throw new NotImplementedException();
        public int RecuperarUltimoAnoAdimplencia() => throw new NotImplementedException();
        public void ValidaImpressaoDeclaracaoQuitacaoDebitos(ValidaImpressaoDeclaracaoQuitacaoDebitosDTO dto) => throw new NotImplementedException();
        public object RecuperarDadosInfoConsumoHistorico(long codigoUc) => throw new NotImplementedException();
        public int InsereSolicitacaoCrmSolicitacoes(InsereSolicitacaoCrmSolicitacoesDTO dto) => throw new NotImplementedException();
        public void AtualizarAtendimentoCrmSolicitacoes(AtualizarAtendimentoCrmSolicitacoesDTO dto) => throw new NotImplementedException();
        public void AtualizaTipoAtendWeb(AtualizaTipoAtendWebDTO dto) => throw new NotImplementedException();
        public Fatura RecuperaDetalhesFatura(int codigoFatura) => throw new NotImplementedException();
        public List<DesligamentoProgramado> RecuperarDesligamentosProgramados(RecuperarDesligamentosProgramadosDTO dto) => throw new NotImplementedException();
        public List<AvUc> RecuperarAvUc(List<long> listaCodigoUc) => throw new NotImplementedException();
        public AvUc SalvarAvUc(AvUcDTO dto) => throw new NotImplementedException();
        public Fatura RecuperarUltimaFaturaPagaUc(long codigoUc, int codigoConsumidor) => throw new NotImplementedException();
        public List<Fatura> RecuperarFaturasPorAno(long codigoUc, int codigoConsumidor, int? ano) => throw new NotImplementedException();
        public List<int> RecuperarAnosComFatura(long codigoUc) => throw new NotImplementedException();
        public List<int> RecuperarAnosComImposto(long codigoUc) => throw new NotImplementedException();
        public void InserirDocsServicos(InserirDocsDTO dto) => throw new NotImplementedException();
        public object GerarCodigoDeBarra(int codigoSequencial) => throw new NotImplementedException();
        public Fatura RecuperarOutraFatura(int codigoSequencial) => throw new NotImplementedException();
        public void AtualizarAtendimentoDeclaracaoQuitacaoDebitos(AtualizarAtendimentoQuitacaoDebitosDTO dto) => throw new NotImplementedException();
        public bool VerificarRestricao2ViaFatura(long codigoUc, int codigoConsumidor, int codigoFatura) => throw new NotImplementedException();
        public void AtualizarAtendimentoCrm2Via(AtualizarAtendimentoCrm2ViaDTO dto) => throw new NotImplementedException();
        public void AtualizarAtendimentoTarifasFaturaFaturamentoCobranca(AtualizarAtendimentoTarifasFaturaFaturamentoCobrancaDTO dto) => throw new NotImplementedException();
        public object BuscaAvisosComFaturasAbertas(int codigoConsumidor) => throw new NotImplementedException();
        public List<DesligamentoProgramado> RecuperarDesligamentosProgramadosPorEndereco(DesligamentosProgramadosPorEnderecoDTO dto) => throw new NotImplementedException();
        public List<Atendimento> BuscaAtendimentosComAnexos(string inscricaoConsumidor) => throw new NotImplementedException();
        public void AtualizarAtendimentoAlteracaoCadastral(AtualizarAtendimentoAlteracaoCadastralDTO dto) => throw new NotImplementedException();
        public List<Atendimento> VAtendimentoUc(string codigos) => throw new NotImplementedException();
        public object BuscarDadosUcFaleConosco(long codigoUc) => throw new NotImplementedException();
    }
}
