/*
 * Test host fixture: it starts the API in memory over a PostgreSQL test database, gives its
 * HttpClient a bearer token and seeds the parameter rows the endpoints read. The constructor drops
 * the database, then builds the client, then seeds through Gravar, so each run begins from the
 * same rows. Gravar and Ler each open their own DI scope. Get, Post, Dados and Ok parse the API's
 * JSON envelope with its Sucesso, Mensagem and Data members.
 */
using System.Diagnostics;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using Repositorio;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Tests
{
    // A API sobre um banco de testes que ela mesma cria; o token vem de stubs/token.sh.
    public class ApiFabrica : WebApplicationFactory<Api.Program>
    {
        const string Conexao = "Host=localhost;Database=backend_testes;Username=backend;Password=backend";
        public HttpClient Cliente { get; }

        public ApiFabrica()
        {
            // This connects to the postgres maintenance database because PostgreSQL refuses to
            // drop the database a session is connected to. FORCE ends other sessions still open on
            // the test database.
            using (var conexao = new NpgsqlConnection(Conexao.Replace("backend_testes", "postgres")))
            {
                conexao.Open();
                new NpgsqlCommand("DROP DATABASE IF EXISTS backend_testes WITH (FORCE)", conexao).ExecuteNonQuery();
            }
            // CreateClient builds the host, so the drop above has to come first for the host to
            // start against a database that has just been dropped.
            Cliente = CreateClient();
            // As a default header, the token goes with every request through Cliente. Clients made
            // later with CreateClient lack it, which BaseTests uses for the unauthorized case.
            Cliente.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token());
            // One row each of the parameter tables the endpoints read. UseSistemas 530 points
            // UrlIntegracaoDocs at a folder under the temp directory, which CrmTests searches for
            // uploaded files. The bandeira is dated the first day of the current month.
            Gravar(new ParamCrm { UrlPoliticaPrivacidade = "http://politica", UrlEntendaSuaConta = "http://conta", MsgFaltaDeEnergia = "Sem energia", ExibirMsgFaltaDeEnergia = true,
                    MsgRemocaoPostesAv = "Postes", UrlFacebook = "http://facebook", UrlFlexpag = "http://flexpag", ChavePix = "pix@distribuidora", DiasAutoLeitura = 5 },
                new UseEmpresas { Nome = "Distribuidora", Cidade = "Cidade", CodigoFebraban = "0123" },
                new UseSistemas { Codigo = 530, UrlApi = "http://api", UrlIntegracaoDocs = Path.Combine(Path.GetTempPath(), "docs_testes"), HashIntegracaoDocs = "hash", AutenticacaoExternaAgencia = "agencia", TokenExterno = "externo" },
                new TarifasIlpParam { CodigoRegiao = 1, Mensagem = "Iluminação pública", GerarServico = true, Valor = 10m },
                new BandeiraTarifaria { MesReferencia = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), Bandeira = Dominio.Enums.TipoBandeira.Amarela, ValorAdicional = 0.02m });
        }

        /// <summary>
        /// The in-memory source is added after the app's own sources, so its BANCOE2 connection
        /// string takes precedence and the API uses the test database.
        /// </summary>
        protected override void ConfigureWebHost(IWebHostBuilder builder) =>
            builder.ConfigureAppConfiguration(c => c.AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:BANCOE2"] = Conexao }));

        public static string Token()
        {
            var pasta = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(pasta, "stubs/token.sh"))) pasta = Path.GetDirectoryName(pasta);
            var processo = Process.Start(new ProcessStartInfo("bash", Path.Combine(pasta, "stubs/token.sh")) { RedirectStandardOutput = true });
            // ReadToEnd waits until the script closes its output. Trim drops the trailing newline
            // so the header holds the bare token.
            return processo.StandardOutput.ReadToEnd().Trim();
        }

        public void Gravar(params object[] entidades)
        {
            // A fresh scope gives a fresh context, so nothing tracked here lingers into the API's
            // requests or into other tests.
            using var escopo = Services.CreateScope();
            var contexto = escopo.ServiceProvider.GetRequiredService<Contexto>();
            // AddRange accepts mixed entity types, and one SaveChanges writes them together.
            // Generated keys are written back into the passed objects, which tests then read, for
            // example atendimento.Codigo.
            contexto.AddRange(entidades);
            contexto.SaveChanges();
        }

        public T Ler<T>(Func<ContextoBanco, T> consulta)
        {
            using var escopo = Services.CreateScope();
            // The context is disposed when this method returns, so consulta must materialize its
            // result. Entities it returns are no longer tracked.
            return consulta((ContextoBanco)escopo.ServiceProvider.GetRequiredService<Contexto>());
        }

        public async Task<JToken> Dados(string url) => (await Get(url))["Data"];

        public async Task<bool> Ok(string url, object corpo) => (bool)(await Post(url, corpo))["Sucesso"];

        /// <summary>
        /// The body is parsed whatever the status code, so error replies carrying Sucesso false can
        /// still be inspected. A body that is not JSON makes JToken.Parse throw.
        /// </summary>
        public async Task<JToken> Get(string url) => JToken.Parse(await (await Cliente.GetAsync(url)).Content.ReadAsStringAsync());

        public async Task<JToken> Post(string url, object corpo) =>
            JToken.Parse(await (await Cliente.PostAsJsonAsync(url, corpo)).Content.ReadAsStringAsync());
    }

    /// <summary>
    /// xUnit shares one ApiFabrica, and so one database and one token, across every class marked
    /// [Collection("Api")], and runs those classes one at a time.
    /// </summary>
    [CollectionDefinition("Api")]
    public class ApiColecao : ICollectionFixture<ApiFabrica> { }
}
