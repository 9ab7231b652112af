/*
 * Integration tests of the API's general endpoints: version text, request metrics, the enum
 * catalog, token enforcement, and configuration values read from the rows ApiFabrica seeds.
 * Replies are checked through the fixture's JSON helpers, except where the status code itself is
 * under test.
 */
using System.Net;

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
            Assert.Equal("Versão Sistema: 1.0.0/1", (await _api.Dados("api/VersaoSistema/RecuperarVersaoSistema")));
            // The metrics page is plain text, so it is read as a string rather than through the
            // JSON helpers.
            Assert.Contains("http_request_duration_seconds", await _api.Cliente.GetStringAsync("/metrics"));
        }

        [Fact]
        public async Task Enums_do_dominio()
        {
            var todos = await _api.Get("api/Enum/RecuperarTodos");
            // The order of the names is part of the expectation, not just the set of names.
            Assert.Equal(new[] { "SituacaoUc", "ClasseConsumo", "TipoAtendimento", "SituacaoAtendimento", "TipoBandeira", "TipoToken" }, todos.Select(e => (string)e["Nome"]));
            var situacao = await _api.Get("api/Enum/RecuperarEnum?nome=SituacaoUc");
            // Items are expected sorted by text, not by value: Ligada is 1 yet comes last.
            Assert.Equal(new[] { "Cortada:2", "Desligada:3", "Ligada:1" }, situacao["Data"].Select(i => $"{i["Text"]}:{i["Value"]}"));
            Assert.Equal("Enum ou classe com nome X não foi encontrado.", (await _api.Get("api/Enum/RecuperarEnum?nome=X"))["Mensagem"]);
        }

        [Fact]
        public async Task Endpoint_autorizado_exige_token()
        {
            // Unlike Cliente, a client from CreateClient has no Authorization header. Its status
            // code is read directly because Get would try to parse the 401 body as JSON.
            using var anonimo = _api.CreateClient();
            Assert.Equal(HttpStatusCode.Unauthorized, (await anonimo.GetAsync("api/UseSistemas/RecuperarStringConexao")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await _api.Cliente.GetAsync("api/UseEmpresas")).StatusCode);
        }

        [Fact]
        public async Task Configuracoes_lidas_das_tabelas()
        {
            // Each tuple holds an endpoint under api/, a path inside Data, and the expected text.
            // The values are the ones ApiFabrica seeds, and booleans arrive as "True" or "False"
            // after the string cast.
            foreach (var (url, campo, esperado) in new[] { ("ParamCrm/RecuperarUrlPoliticaPrivacidade", "", "http://politica"), ("ParamCrm/RecuperarUrlEntendaSuaConta", "", "http://conta"),
                ("ParamCrm/RecuperarDadosMsgFaltaDeEnergia", "Mensagem", "Sem energia"), ("ParamCrm/RecuperarDadosMsgRemocaoPostesAv", "Exibir", "False"),
                ("ParamCrm/RecuperarLinksRedeSocial", "UrlFacebook", "http://facebook"), ("ParamCrm/BuscaInformacoesEmpresa", "Nome", "Distribuidora"), ("UseEmpresas", "Cidade", "Cidade"),
                ("TarifasIlpParam/RecuperarDadosMsgIluminacaoPublica?codigoRegiao=1", "Mensagem", "Iluminação pública"), ("TarifasIlpParam/RecuperarGerarServicoIluminacaoPublica?codigoRegiao=1", "", "True"),
                ("UseSistemas/RecuperarHashItegracaoDocs", "", "hash"), ("UseSistemas/RecuperarAutenticacaoExternaAgencia", "", "agencia"), ("UseSistemas/RecuperarTokenExterno", "", "externo"),
                ("UseSistemas/RecuperarStringConexao", "", "Host=localhost;Database=backend_testes;Username=backend;Password=backend") })
                Assert.Equal(esperado, (string)(await _api.Dados("api/" + url)).SelectToken(campo));
            // No TarifasIlpParam row exists for region 9, so a failed envelope is expected.
            Assert.False((bool)(await _api.Get("api/TarifasIlpParam/RecuperarGerarServicoIluminacaoPublica?codigoRegiao=9"))["Sucesso"]);
            // Posted with a null body, the reply is expected to hold company code 1.
            var empresa = await _api.Post("api/UsuariosUltimaEmpresa/RecuperarUltimaEmpresaUsuario", null);
            Assert.Equal(1, (int)empresa["Data"]["CodigoEmpresaEdp"]);
        }
    }
}
