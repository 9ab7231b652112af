/*
 * Request and response shapes for the general module, mostly flat sets of codes and text passed
 * between layers. Many types inherit a shape unchanged, giving one layout distinct names, as with
 * the message DTOs and the AtualizarAtendimento family. Nullable fields in the filter and
 * simulation requests stand for a value not given. AplicUsuario treats such nulls as no
 * restriction when filtering by RecuperarServicosSolicitadosDTO.
 */
using System;
using Dominio.Enums;

namespace Dominio.ModuloGeral
{
    /// <summary>
    /// Exibir says whether Mensagem is to be shown; the two subclasses below add no members.
    /// </summary>
    public class RetDadosMsgDTO
    {
        public bool Exibir { get; set; }
        public string Mensagem { get; set; }
    }

    public class RetDadosMsgFaltaDeEnergiaDTO : RetDadosMsgDTO { }

    public class RetDadosMsgRemocaoPostesAvDTO : RetDadosMsgDTO { }

    public class RetInformacoesEmpresaDTO
    {
        public string Nome { get; set; }
        public string Cnpj { get; set; }
        public string Telefone { get; set; }
        public string Email { get; set; }
        public string Endereco { get; set; }
        public string Cidade { get; set; }
        public string Site { get; set; }
    }

    /// <summary>
    /// Also the base of ParamCrm, so each stored parameter row carries these four URLs.
    /// </summary>
    public class RetLinkRedeSolcial
    {
        public string UrlFacebook { get; set; }
        public string UrlInstagram { get; set; }
        public string UrlYoutube { get; set; }
        public string UrlTwitter { get; set; }
    }

    public class ValidaImpressaoDeclaracaoQuitacaoDebitosDTO
    {
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public int Ano { get; set; }
    }

    public class EmissaoDocumentosDTO : ValidaImpressaoDeclaracaoQuitacaoDebitosDTO { }

    public class InsereSolicitacaoCrmSolicitacoesDTO
    {
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Tipo { get; set; }
        public string Descricao { get; set; }
    }

    /// <summary>
    /// Pairs a record's Codigo with a CodigoAtendimento; the empty subclasses below reuse this pair
    /// unchanged.
    /// </summary>
    public class AtualizarAtendimentoDTO
    {
        public int Codigo { get; set; }
        public int CodigoAtendimento { get; set; }
    }

    public class AtualizarAtendimentoCrmSolicitacoesDTO : AtualizarAtendimentoDTO { }

    public class AtualizarAtendimentoQuitacaoDebitosDTO : AtualizarAtendimentoDTO { }

    public class AtualizarAtendimentoCrm2ViaDTO : AtualizarAtendimentoDTO { }

    public class AtualizarAtendimentoTarifasFaturaFaturamentoCobrancaDTO : AtualizarAtendimentoDTO { }

    public class AtualizaTipoAtendWebDTO
    {
        public int CodigoAtendimento { get; set; }
        /// <summary>
        /// Nullable, so the type can be cleared as well as set.
        /// </summary>
        public int? TipoAtendWeb { get; set; }
    }

    public class AtualizarAtendimentoAlteracaoCadastralDTO
    {
        public int CodigoAtendimento { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
    }

    public class RecuperarDesligamentosProgramadosDTO
    {
        public long CodigoUc { get; set; }
    }

    public class DesligamentosProgramadosPorEnderecoDTO
    {
        public string Municipio { get; set; }
        public string Bairro { get; set; }
    }

    /// <summary>
    /// Exposes the AvUc entity shape itself as a request, including its key CodigoUc.
    /// </summary>
    public class AvUcDTO : AvUc { }

    public class InserirDocsDTO
    {
        public int CodigoAtendimento { get; set; }
        public string NomeArquivo { get; set; }
        /// <summary>
        /// Carries the whole file content in memory.
        /// </summary>
        public byte[] Arquivo { get; set; }
    }

    /// <summary>
    /// AplicUsuario skips any null field. Set dates bound DataAbertura inclusively at both ends.
    /// </summary>
    public class RecuperarServicosSolicitadosDTO
    {
        public long? CodigoUc { get; set; }
        public int? CodigoConsumidor { get; set; }
        public DateTime? DataInicio { get; set; }
        public DateTime? DataFim { get; set; }
    }

    public class SimulacaoFaturamentoDTO
    {
        public long? CodigoUc { get; set; }
        public ClasseConsumo? Classe { get; set; }
        public int? CodigoRegiao { get; set; }
        public decimal ConsumoKwh { get; set; }
    }

    public class UcMicrogeracaoVinc
    {
        public long CodigoUc { get; set; }
        public long CodigoUcGeradora { get; set; }
    }

    /// <summary>
    /// Adds an attachment count to the CrmUcAdd fields.
    /// </summary>
    public class CrmUcAddView : CrmUcAdd
    {
        public int QuantidadeAnexos { get; set; }
    }

    /// <summary>
    /// Reuses the CrmUcAddDocs entity shape, so a request carries Codigo, CodigoCrmUcAdd, the file
    /// name and the bytes.
    /// </summary>
    public class AdcionarCrmUcAddAnexosDTO : CrmUcAddDocs { }
}
