/*
 * Integration tests for user registration, e-mail tokens, login, password and e-mail changes,
 * privacy-policy consent and a consumer's units and service requests, run against the shared
 * ApiFabrica. Each test uses its own e-mail and inscription, so tests sharing the database do not
 * collide. CriarUsuario seeds a Consumidor, registers a user for it, requests a confirmation token
 * and, unless told otherwise, confirms it. Token reads generated codes straight from the database,
 * because the tests cannot see what the API sends by e-mail.
 */
using Dominio.Usuarios;

namespace Tests
{
    [Collection("Api")]
    public class UsuariosTests
    {
        private const string U = "api/Usuarios/";
        private readonly ApiFabrica _api;
        public UsuariosTests(ApiFabrica api) => _api = api;

        /// <summary>
        /// Takes the newest token of the given type, the one with the highest Codigo, for that
        /// e-mail. Last() throws when none exists, which fails the calling test.
        /// </summary>
        private string Token(string email, TipoToken tipo) => _api.Ler(db => db.UsuarioToken.Where(t => t.Email == email && t.Tipo == tipo).OrderBy(t => t.Codigo).Last().Token);

        /// <summary>
        /// Registration needs a Consumidor with a matching inscription, so it is stored first. Tipo
        /// 1 is the numeric form read back here as TipoToken.ConfirmacaoEmail. The returned
        /// consumer code is read after Gravar has stored the consumer.
        /// </summary>
        private async Task<int> CriarUsuario(string email, string inscricao, bool liberar = true)
        {
            var consumidor = new Consumidor { Inscricao = inscricao };
            _api.Gravar(consumidor);
            await _api.Post("api/Usuarios", new { Nome = "Ana", Email = email, Inscricao = inscricao, Senha = "senha1" });
            await _api.Post(U + "GerarTokenEmail", new { Email = email, Tipo = 1 });
            if (liberar) await _api.Post(U + "LiberarAutenticacao", new { Token = Token(email, TipoToken.ConfirmacaoEmail) });
            return consumidor.Codigo;
        }

        private Task<bool> Entrar(string login, string senha) => _api.Ok("api/Auth", new { Login = login, Senha = senha });

        [Fact]
        public async Task Cadastro_e_confirmacao_do_email()
        {
            await CriarUsuario("cadastro@x", "201", liberar: false);
            // A second registration for the same e-mail and inscription is refused, and so is one
            // whose inscription, 99, has no Consumidor.
            Assert.False(await _api.Ok("api/Usuarios", new { Email = "cadastro@x", Inscricao = "201", Senha = "s" }));
            Assert.False(await _api.Ok("api/Usuarios", new { Email = "outro@x", Inscricao = "99", Senha = "s" }));
            var token = Token("cadastro@x", TipoToken.ConfirmacaoEmail);
            Assert.Matches("^[0-9]{6}$", token);
            // Login is refused while the account's authentication is not yet released.
            Assert.False(await Entrar("cadastro@x", "senha1"));
            Assert.True(await _api.Ok(U + "LiberarAutenticacao", new { Token = token }));
            Assert.True((bool)(await _api.Dados("api/Usuarios")).Single(u => (string)u["Email"] == "cadastro@x")["AutenticacaoLiberada"]);
            // The token validates once and is refused when reused.
            Assert.True(await _api.Ok(U + "ValidarTokenEmail", new { Email = "cadastro@x", Tipo = 1, Token = token }));
            Assert.False(await _api.Ok(U + "ValidarTokenEmail", new { Email = "cadastro@x", Tipo = 1, Token = token }));
            // A token that expired a minute ago is refused even though it has the expected
            // six-digit form.
            _api.Gravar(new UsuarioToken { Email = "cadastro@x", Tipo = TipoToken.ConfirmacaoEmail, Token = "123456", DataExpiracao = DateTime.Now.AddMinutes(-1) });
            Assert.False(await _api.Ok(U + "ValidarTokenEmail", new { Email = "cadastro@x", Tipo = 1, Token = "123456" }));
            Assert.True((bool)await _api.Dados(U + "ExisteConsumidorPorInscricao?inscricao=201"));
        }

        [Fact]
        public async Task Autenticacao_por_email_inscricao_social_e_chatbot()
        {
            // The awaited CriarUsuario runs before the Uc is built, so unit 2002 is linked to the
            // newly created consumer.
            _api.Gravar(new Uc { Codigo = 2002, CodigoConsumidor = await CriarUsuario("login@x", "202") });
            Assert.True(await Entrar("login@x", "senha1"));
            // Login works with the inscription in place of the e-mail.
            Assert.True(await Entrar("202", "senha1"));
            Assert.False(await Entrar("login@x", "errada"));
            var id = _api.Ler(db => db.Usuario.Single(u => u.Email == "login@x").Id);
            // Every login attempt is logged for the user, failures included, in the order tried:
            // e-mail, inscription, then wrong password.
            Assert.Equal(new[] { true, true, false }, _api.Ler(db => db.LogConexao.Where(l => l.IdUsuario == id).OrderBy(l => l.Codigo).Select(l => l.Sucesso).ToList()));
            Assert.Equal("login@x", (await _api.Post("api/Auth/Social", new { Email = "login@x" }))["Data"]["Email"]);
            // The chatbot login is accepted only when the inscription belongs to the unit's
            // consumer, so 201 is refused.
            Assert.True(await _api.Ok("api/Auth/ChatBot", new { CodigoUc = 2002, Inscricao = "202" }));
            Assert.False(await _api.Ok("api/Auth/ChatBot", new { CodigoUc = 2002, Inscricao = "201" }));
            await _api.Post(U + "SalvarLogConexao2ViaRapida", new { CodigoUc = 2002 });
            Assert.True(_api.Ler(db => db.LogConexao.Any(l => l.CodigoUc == 2002)));
        }

        [Fact]
        public async Task Redefinicao_de_senha_e_troca_de_email()
        {
            await CriarUsuario("senha@x", "203");
            // Tipo 2 is the numeric form read back here as TipoToken.RedefinicaoSenha.
            await _api.Post(U + "GerarTokenEmail", new { Email = "senha@x", Tipo = 2 });
            var codigo = Token("senha@x", TipoToken.RedefinicaoSenha);
            Assert.True((bool)await _api.Dados($"{U}ValidarCodigoRedefinicaoSenha?Email=senha@x&Codigo={codigo}"));
            await _api.Post(U + "RedefinirSenha", new { Email = "senha@x", Codigo = codigo, NovaSenha = "nova" });
            Assert.True(await Entrar("senha@x", "nova"));
            // Changing the e-mail requires the current password, which is now the reset one.
            // Afterwards login works under the new address.
            await _api.Post(U + "AlterarEmail", new { EmailAtual = "senha@x", Senha = "nova", NovoEmail = "novo@x" });
            Assert.True(await Entrar("novo@x", "nova"));
        }

        [Fact]
        public async Task Politica_de_privacidade_e_links()
        {
            await CriarUsuario("politica@x", "204");
            async Task<bool> Aceite(string login) => (bool)await _api.Dados(U + "RecuperarAceitePoliticaPrivacidade?emailInscricao=" + login);
            Assert.False(await Aceite("politica@x"));
            // Consent can be set and read by either e-mail or inscription, and both refer to the
            // same user: it is set through "204" and read through the e-mail, then the reverse.
            await _api.Post(U + "AtualizarAceitePoliticaPrivacidade", new { EmailInscricao = "204", Aceite = true });
            Assert.True(await Aceite("politica@x"));
            await _api.Post(U + "AtualizarAceitePoliticaPrivacidade", new { EmailInscricao = "politica@x", Aceite = false });
            Assert.False(await Aceite("204"));
            // Both URL endpoints are expected to return fixed strings.
            Assert.Equal("http://conta", await _api.Dados(U + "RecuperarUrlEntendaSuaConta"));
            Assert.Equal("http://politica", await _api.Dados(U + "RecuperarUrlPoliticasPrivacidade"));
        }

        [Fact]
        public async Task Ucs_e_servicos_solicitados_do_consumidor()
        {
            _api.Gravar(new Consumidor { Codigo = 2005, Inscricao = "205" }, new Uc { Codigo = 2051, CodigoConsumidor = 2005 }, new Uc { Codigo = 2052, CodigoConsumidor = 2005 });
            var antigo = new Atendimento { CodigoUc = 2051, CodigoConsumidor = 2005, DataAbertura = new DateTime(2020, 1, 1) };
            var novo = new Atendimento { CodigoUc = 2052, CodigoConsumidor = 2005, DataAbertura = new DateTime(2024, 1, 1) };
            // Both parents are stored first so that antigo.Codigo is filled before the child
            // record refers to it.
            _api.Gravar(antigo, novo);
            _api.Gravar(new Atendimento { CodigoUc = 2051, CodigoConsumidor = 2005, CodigoAtendimentoPai = antigo.Codigo });
            async Task<int[]> Codigos(string url, string campo = "Codigo") => (await _api.Dados(U + url)).Select(a => (int)a[campo]).ToArray();
            Assert.Equal(new[] { 2051, 2052 }, (await Codigos("RecuperarUCsAdcionaisConsumidor?inscricao=205")).Order());
            // Only the two top-level requests are expected, newest DataAbertura first. The child
            // of antigo is not listed.
            Assert.Equal(new[] { novo.Codigo, antigo.Codigo }, await Codigos("RecuperarServicosSolicitados?CodigoConsumidor=2005"));
            // Unit 2051 also holds the child request, yet only antigo is expected.
            Assert.Equal(new[] { antigo.Codigo }, await Codigos("RecuperarServicosSolicitadosApp?CodigoUc=2051"));
            // The 2023 to 2025 range excludes the 2020 request, leaving only novo.
            Assert.Equal(new[] { novo.Codigo }, await Codigos("RecuperarServicosSolicitadosApp?CodigoConsumidor=2005&DataInicio=2023-01-01&DataFim=2025-01-01"));
            // Reads CodigoAtendimentoPai in place of Codigo, checking that the one child returned
            // points back to antigo.
            Assert.Equal(new[] { antigo.Codigo }, await Codigos($"RecuperarAtendimentosFilhoApp/{antigo.Codigo}", "CodigoAtendimentoPai"));
        }
    }
}
