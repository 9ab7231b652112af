using System.Linq;
using Aplicacao.Infra;
using Dominio.ModuloGeral;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Aplicacao.ModuloGeral
{
    public interface IAplicParamCrm
    {
        string RecuperarUrlPoliticaPrivacidade();
        string RecuperarUrlEntendaSuaConta();
        RetDadosMsgFaltaDeEnergiaDTO RecuperarDadosMsgFaltaDeEnergia();
        RetInformacoesEmpresaDTO BuscaInformacoesEmpresa();
        RetDadosMsgRemocaoPostesAvDTO RecuperarDadosMsgRemocaoPostesAv();
        RetLinkRedeSolcial RecuperarLinksRedeSocial();
    }

    public interface IAplicUseEmpresas
    {
        RetInformacoesEmpresaDTO BuscaInformacoesEmpresa();
    }

    public interface IAplicTarifasIlpParam
    {
        RetDadosMsgDTO RecuperarDadosMsgIluminacaoPublica(int codigoRegiao);
        bool RecuperarGerarServicoIluminacaoPublica(int codigoRegiao);
    }

    public interface IAplicUseSistemas
    {
        string RecuperarHashItegracaoDocs();
        string RecuperarAutenticacaoExternaAgencia();
        string RecuperarTokenExterno();
    }

    public class AplicParamCrm : AplicBase, IAplicParamCrm
    {
        public AplicParamCrm(Contexto contexto) : base(contexto) { }

        public string RecuperarUrlPoliticaPrivacidade() => Db.ParamCrm.First().UrlPoliticaPrivacidade;

        public string RecuperarUrlEntendaSuaConta() => Db.ParamCrm.First().UrlEntendaSuaConta;

        public RetDadosMsgFaltaDeEnergiaDTO RecuperarDadosMsgFaltaDeEnergia() =>
            Db.ParamCrm.Select(p => new RetDadosMsgFaltaDeEnergiaDTO { Exibir = p.ExibirMsgFaltaDeEnergia, Mensagem = p.MsgFaltaDeEnergia }).First();

        public RetInformacoesEmpresaDTO BuscaInformacoesEmpresa() => Db.UseEmpresas.First();

        public RetDadosMsgRemocaoPostesAvDTO RecuperarDadosMsgRemocaoPostesAv() =>
            Db.ParamCrm.Select(p => new RetDadosMsgRemocaoPostesAvDTO { Exibir = p.ExibirMsgRemocaoPostesAv, Mensagem = p.MsgRemocaoPostesAv }).First();

        public RetLinkRedeSolcial RecuperarLinksRedeSocial() =>
            Db.ParamCrm.Select(p => new RetLinkRedeSolcial { UrlFacebook = p.UrlFacebook, UrlInstagram = p.UrlInstagram, UrlYoutube = p.UrlYoutube, UrlTwitter = p.UrlTwitter }).First();
    }

    public class AplicUseEmpresas : AplicBase, IAplicUseEmpresas
    {
        public AplicUseEmpresas(Contexto contexto) : base(contexto) { }

        public RetInformacoesEmpresaDTO BuscaInformacoesEmpresa() => Db.UseEmpresas.First();
    }

    public class AplicTarifasIlpParam : AplicBase, IAplicTarifasIlpParam
    {
        public AplicTarifasIlpParam(Contexto contexto) : base(contexto) { }

        public RetDadosMsgDTO RecuperarDadosMsgIluminacaoPublica(int codigoRegiao) => Db.TarifasIlpParam.Where(t => t.CodigoRegiao == codigoRegiao)
            .Select(t => new RetDadosMsgDTO { Exibir = !string.IsNullOrEmpty(t.Mensagem), Mensagem = t.Mensagem }).First();

        public bool RecuperarGerarServicoIluminacaoPublica(int codigoRegiao) => Db.TarifasIlpParam.First(t => t.CodigoRegiao == codigoRegiao).GerarServico;
    }

    public class AplicUseSistemas : IAplicUseSistemas
    {
        private readonly IRepUseSistemas _repUseSistemas;
        public AplicUseSistemas(IRepUseSistemas repUseSistemas) => _repUseSistemas = repUseSistemas;

        public string RecuperarHashItegracaoDocs() => _repUseSistemas.RecuperarPorCodigo(530).HashIntegracaoDocs;

        public string RecuperarAutenticacaoExternaAgencia() => _repUseSistemas.RecuperarPorCodigo(530).AutenticacaoExternaAgencia;

        public string RecuperarTokenExterno() => _repUseSistemas.RecuperarPorCodigo(530).TokenExterno;
    }
}
