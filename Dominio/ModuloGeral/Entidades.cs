/*
 * Entity classes of the general module; AplicUsuario queries Consumidor, Uc and Atendimento
 * through the shared context. Links between entities are plain code fields rather than navigation
 * properties, such as Uc.CodigoConsumidor against Consumidor.Codigo; Fatura.Itens is the only
 * collection. Several classes carry a nullable CodigoAtendimento that can tie a request to an
 * Atendimento. Many set Data to DateTime.Now in an initializer, which only applies to objects
 * built in code. Keys marked DatabaseGenerated None must be assigned by the application before
 * insert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dominio.Enums;

namespace Dominio.ModuloGeral
{
    public class Consumidor
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Matched exactly against the inscrição sent at registration and in the UC and chat-bot
        /// checks.
        /// </summary>
        public string Inscricao { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
    }

    public class Uc
    {
        /// <summary>
        /// The UC code is supplied by the application rather than generated by the database.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long Codigo { get; set; }
        /// <summary>
        /// Points at Consumidor.Codigo; AplicUsuario joins on it to find a consumer's UCs.
        /// </summary>
        public int CodigoConsumidor { get; set; }
        public string Endereco { get; set; }
        public string Bairro { get; set; }
        public string Municipio { get; set; }
        public int CodigoRegiao { get; set; }
        public ClasseConsumo Classe { get; set; }
        public SituacaoUc Situacao { get; set; }
        public DateTime? DataCorte { get; set; }
        public int CodigoCalendario { get; set; }
    }

    public class Fatura
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public DateTime MesReferencia { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime? DataPagamento { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorImpostos { get; set; }
        public decimal ConsumoKwh { get; set; }
        public decimal Leitura { get; set; }
        /// <summary>
        /// The only navigation collection among these entities; each FaturaItem also holds its
        /// CodigFatura link as a plain field.
        /// </summary>
        public List<FaturaItem> Itens { get; set; }
    }

    public class FaturaItem
    {
        public int Codigo { get; set; }
        public int CodigoFatura { get; set; }
        public string Descricao { get; set; }
        public decimal Valor { get; set; }
    }

    public class Atendimento
    {
        public int Codigo { get; set; }
        public string Protocolo { get; set; }
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public TipoAtendimento Tipo { get; set; }
        public string Descricao { get; set; }
        public SituacaoAtendimento Situacao { get; set; }
        /// <summary>
        /// Filtered inclusively by the date range in RecuperarServicosSolicitadosDTO and used to
        /// sort newest first.
        /// </summary>
        public DateTime DataAbertura { get; set; }
        public DateTime? DataConclusao { get; set; }
        /// <summary>
        /// Null for a top-level record and the parent's Codigo for a child.
        /// RecuperarServicosSolicitados leaves children out, and RecuperarAtendimentosFilho lists
        /// them.
        /// </summary>
        public int? CodigoAtendimentoPai { get; set; }
        public int? TipoAtendWeb { get; set; }
    }

    public class AtendimentoDocs
    {
        public int Codigo { get; set; }
        public int CodigoAtendimento { get; set; }
        public string NomeArquivo { get; set; }
        /// <summary>
        /// Holds the whole file content in the row.
        /// </summary>
        public byte[] Arquivo { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
    }

    public class CrmSolicitacoes
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Tipo { get; set; }
        public string Descricao { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
        public int? CodigoAtendimento { get; set; }
    }

    public class Crm2Via
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public int CodigoFatura { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
        public int? CodigoAtendimento { get; set; }
    }

    public class CrmDeclaracaoQuitacao
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public int Ano { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
        public int? CodigoAtendimento { get; set; }
    }

    public class CrmLogsImpressao
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        /// <summary>
        /// Nullable, so a print entry need not name an invoice.
        /// </summary>
        public int? CodigoFatura { get; set; }
        public string Documento { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
    }

    public class SolicitacaoFornecimento
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string Inscricao { get; set; }
        public string Email { get; set; }
        public string Telefone { get; set; }
        public string Endereco { get; set; }
        public string Bairro { get; set; }
        public string Municipio { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
    }

    public class CrmUcAdd
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public string Inscricao { get; set; }
        public string Email { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
    }

    public class CrmUcAddDocs
    {
        public int Codigo { get; set; }
        /// <summary>
        /// Refers to the CrmUcAdd row by its Codigo.
        /// </summary>
        public int CodigoCrmUcAdd { get; set; }
        public string NomeArquivo { get; set; }
        public byte[] Arquivo { get; set; }
    }

    public class AvUc
    {
        /// <summary>
        /// CodigoUc is both the key and supplied by the application, so a UC has at most one AvUc
        /// row.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long CodigoUc { get; set; }
        public string Apelido { get; set; }
        public bool FaturaDigital { get; set; }
    }

    public class BandeiraTarifaria
    {
        public int Codigo { get; set; }
        public DateTime MesReferencia { get; set; }
        public TipoBandeira Bandeira { get; set; }
        public decimal ValorAdicional { get; set; }
    }

    public class CalendarioLeitura
    {
        public int Codigo { get; set; }
        public int CodigoCalendario { get; set; }
        public DateTime DataLeitura { get; set; }
    }

    public class Notificacao
    {
        public int Codigo { get; set; }
        public long? CodigoUc { get; set; }
        public string Titulo { get; set; }
        public string Mensagem { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
    }

    public class DesligamentoProgramado
    {
        public int Codigo { get; set; }
        public string Municipio { get; set; }
        public string Bairro { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
        public string Motivo { get; set; }
    }

    public class MicrogeracaoHistorico
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public long CodigoUcGeradora { get; set; }
        public DateTime MesReferencia { get; set; }
        public decimal EnergiaGerada { get; set; }
        public decimal EnergiaConsumida { get; set; }
        public decimal EnergiaInjetada { get; set; }
        public decimal SaldoCreditos { get; set; }
    }

    /// <summary>
    /// Inherits the four social URLs, so one row holds them together with the URLs, messages and
    /// display switches below.
    /// </summary>
    public class ParamCrm : RetLinkRedeSolcial
    {
        public int Codigo { get; set; }
        public string UrlPoliticaPrivacidade { get; set; }
        public string UrlEntendaSuaConta { get; set; }
        public string MsgFaltaDeEnergia { get; set; }
        /// <summary>
        /// Each Exibir flag pairs with the message text above it, the way RetDadosMsgDTO pairs
        /// Exibir with Mensagem.
        /// </summary>
        public bool ExibirMsgFaltaDeEnergia { get; set; }
        public string MsgRemocaoPostesAv { get; set; }
        public bool ExibirMsgRemocaoPostesAv { get; set; }
        public string UrlFlexpag { get; set; }
        public string ChavePix { get; set; }
        public int DiasAutoLeitura { get; set; }
    }

    /// <summary>
    /// Inherits the company fields of RetInformacoesEmpresaDTO and adds Codigo and CodigoFebraban.
    /// </summary>
    public class UseEmpresas : RetInformacoesEmpresaDTO
    {
        public int Codigo { get; set; }
        public string CodigoFebraban { get; set; }
    }

    public class UseSistemas
    {
        /// <summary>
        /// Supplied by the application, not generated, and used as the lookup value of
        /// IRepUseSistemas.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string UrlApi { get; set; }
        public string UrlIntegracaoDocs { get; set; }
        public string HashIntegracaoDocs { get; set; }
        public string AutenticacaoExternaAgencia { get; set; }
        public string TokenExterno { get; set; }
    }

    public class TarifasIlpParam
    {
        /// <summary>
        /// The region code is the key and assigned by the application, so each region has at most
        /// one row.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int CodigoRegiao { get; set; }
        public string Mensagem { get; set; }
        public bool GerarServico { get; set; }
        public decimal Valor { get; set; }
    }

    public class Tarifa
    {
        public int Codigo { get; set; }
        public ClasseConsumo Classe { get; set; }
        public decimal ValorKwh { get; set; }
        public decimal AliquotaImpostos { get; set; }
    }

    /// <summary>
    /// Mirrors the SimulacaoFaturamentoDTO inputs with non-null Classe and CodigoRegiao, adds the
    /// amount fields, and may be tied to an Atendimento.
    /// </summary>
    public class SimulacaoFaturamentoTmp
    {
        public int Codigo { get; set; }
        public long? CodigoUc { get; set; }
        public ClasseConsumo Classe { get; set; }
        public int CodigoRegiao { get; set; }
        public decimal ConsumoKwh { get; set; }
        public decimal ValorEnergia { get; set; }
        public decimal ValorBandeira { get; set; }
        public decimal ValorImpostos { get; set; }
        public decimal ValorIluminacaoPublica { get; set; }
        public decimal ValorTotal { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
        public int? CodigoAtendimento { get; set; }
    }

    public interface IRepUseSistemas
    {
        /// <summary>
        /// Looks up one UseSistemas row by its Codigo.
        /// </summary>
        UseSistemas RecuperarPorCodigo(int codigo);
    }
}

namespace Dominio.ModuloGeral.Contratos
{
    public class ContratoAdesao
    {
        public int Codigo { get; set; }
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Descricao { get; set; }
        public DateTime DataEmissao { get; set; }
        /// <summary>
        /// Nullable, unlike DataEmissao, so a contract can exist with no print recorded.
        /// </summary>
        public DateTime? DataImpressao { get; set; }
        public int? CodigoAtendimento { get; set; }
    }

    public class ConfirmarImpressaoContratoAneelDTO
    {
        public int Codigo { get; set; }
    }

    /// <summary>
    /// Reuses the Codigo and CodigoAtendimento pair of AtualizarAtendimentoDTO.
    /// </summary>
    public class AtualizarAtendimentoImpressaoContratoAneelDTO : AtualizarAtendimentoDTO { }
}
