using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("Api")]
    public class BaseTests
    {
        private readonly ApiFabrica _api;
        public BaseTests(ApiFabrica api) => _api = api;

        [Fact]
        public async Task Inicia_sobre_banco_vazio_e_responde_versao_e_metricas()
        {
            Assert.Equal("Versão Sistema: 1.0.0/1", (await _api.Get("api/VersaoSistema/RecuperarVersaoSistema"))["Data"]);
            Assert.Contains("http_request_duration_seconds", await _api.Cliente.GetStringAsync("/metrics"));
        }

        [Fact]
        public async Task Enums_do_dominio()
        {
            var todos = await _api.Get("api/Enum/RecuperarTodos");
            Assert.Equal(new[] { "SituacaoUc", "ClasseConsumo", "TipoAtendimento", "SituacaoAtendimento", "TipoBandeira", "TipoToken" }, todos.Select(e => (string)e["Nome"]));
            var situacao = await _api.Get("api/Enum/RecuperarEnum?nome=SituacaoUc");
            Assert.Equal(new[] { "Cortada:2", "Desligada:3", "Ligada:1" }, situacao["Data"].Select(i => $"{i["Text"]}:{i["Value"]}"));
            Assert.Equal("Enum ou classe com nome X não foi encontrado.", (await _api.Get("api/Enum/RecuperarEnum?nome=X"))["Mensagem"]);
        }

        [Fact]
        public async Task Endpoint_autorizado_exige_token()
        {
            using var anonimo = _api.CreateClient();
            Assert.Equal(HttpStatusCode.Unauthorized, (await anonimo.GetAsync("api/UseEmpresas")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await _api.Cliente.GetAsync("api/UseEmpresas")).StatusCode);
        }

        [Fact]
        public async Task Configuracoes_lidas_das_tabelas()
        {
            Assert.Equal("http://politica", (await _api.Get("api/ParamCrm/RecuperarUrlPoliticaPrivacidade"))["Data"]);
            Assert.Equal("http://conta", (await _api.Get("api/ParamCrm/RecuperarUrlEntendaSuaConta"))["Data"]);
            Assert.Equal("Sem energia", (await _api.Get("api/ParamCrm/RecuperarDadosMsgFaltaDeEnergia"))["Data"]["Mensagem"]);
            Assert.False((bool)(await _api.Get("api/ParamCrm/RecuperarDadosMsgRemocaoPostesAv"))["Data"]["Exibir"]);
            Assert.Equal("http://facebook", (await _api.Get("api/ParamCrm/RecuperarLinksRedeSocial"))["Data"]["UrlFacebook"]);
            Assert.Equal("Distribuidora", (await _api.Get("api/ParamCrm/BuscaInformacoesEmpresa"))["Data"]["Nome"]);
            Assert.Equal("Cidade", (await _api.Get("api/UseEmpresas"))["Data"]["Cidade"]);
            Assert.Equal("Iluminação pública", (await _api.Get("api/TarifasIlpParam/RecuperarDadosMsgIluminacaoPublica?codigoRegiao=1"))["Data"]["Mensagem"]);
            Assert.True((bool)(await _api.Get("api/TarifasIlpParam/RecuperarGerarServicoIluminacaoPublica?codigoRegiao=1"))["Data"]);
            Assert.False((bool)(await _api.Get("api/TarifasIlpParam/RecuperarGerarServicoIluminacaoPublica?codigoRegiao=9"))["Sucesso"]);
            Assert.Equal("hash", (await _api.Get("api/UseSistemas/RecuperarHashItegracaoDocs"))["Data"]);
            Assert.Equal("agencia", (await _api.Get("api/UseSistemas/RecuperarAutenticacaoExternaAgencia"))["Data"]);
            Assert.Equal("externo", (await _api.Get("api/UseSistemas/RecuperarTokenExterno"))["Data"]);
            Assert.Contains("backend_testes", (string)(await _api.Get("api/UseSistemas/RecuperarStringConexao"))["Data"]);
            var empresa = await _api.Post("api/UsuariosUltimaEmpresa/RecuperarUltimaEmpresaUsuario", null);
            Assert.Equal(1, (int)empresa["Data"]["CodigoEmpresaEdp"]);
        }
    }
}
