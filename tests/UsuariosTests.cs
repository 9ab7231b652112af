using System;
using System.Linq;
using System.Threading.Tasks;
using Dominio.Enums;
using Dominio.ModuloGeral;
using Dominio.Usuarios;
using Xunit;

namespace Tests
{
    [Collection("Api")]
    public class UsuariosTests
    {
        private readonly ApiFabrica _api;
        public UsuariosTests(ApiFabrica api) => _api = api;

        private string Token(string email, TipoToken tipo) => _api.Ler(db => db.UsuarioToken.Where(t => t.Email == email && t.Tipo == tipo).OrderBy(t => t.Codigo).Last().Token);

        private async Task<int> CriarUsuario(string email, string inscricao, bool liberar = true)
        {
            var consumidor = new Consumidor { Nome = "Ana", Inscricao = inscricao, Email = email };
            _api.Gravar(consumidor);
            Assert.True((bool)(await _api.Post("api/Usuarios", new { Nome = "Ana", Email = email, Inscricao = inscricao, Senha = "senha1" }))["Sucesso"]);
            Assert.True((bool)(await _api.Post("api/Usuarios/GerarTokenEmail", new { Email = email, Tipo = 1 }))["Sucesso"]);
            if (liberar) await _api.Post("api/Usuarios/LiberarAutenticacao", new { Token = Token(email, TipoToken.ConfirmacaoEmail) });
            return consumidor.Codigo;
        }

        private async Task<bool> Entrar(string login, string senha) => (bool)(await _api.Post("api/Auth", new { Login = login, Senha = senha }))["Sucesso"];

        [Fact]
        public async Task Cadastro_e_confirmacao_do_email()
        {
            await CriarUsuario("cadastro@x", "20000000001", liberar: false);
            Assert.Equal("E-mail já cadastrado.", (await _api.Post("api/Usuarios", new { Email = "cadastro@x", Inscricao = "20000000001", Senha = "s" }))["Mensagem"]);
            Assert.Equal("Consumidor não encontrado para a inscrição informada.", (await _api.Post("api/Usuarios", new { Email = "outro@x", Inscricao = "99", Senha = "s" }))["Mensagem"]);
            var token = Token("cadastro@x", TipoToken.ConfirmacaoEmail);
            Assert.Matches("^[0-9]{6}$", token);
            Assert.False(await Entrar("cadastro@x", "senha1"));
            Assert.False((bool)(await _api.Post("api/Usuarios/ValidarTokenEmail", new { Email = "cadastro@x", Tipo = 1, Token = "x" }))["Sucesso"]);
            Assert.True((bool)(await _api.Post("api/Usuarios/LiberarAutenticacao", new { Token = token }))["Sucesso"]);
            Assert.True((bool)(await _api.Get("api/Usuarios"))["Data"].Single(u => (string)u["Email"] == "cadastro@x")["AutenticacaoLiberada"]);
            Assert.True((bool)(await _api.Post("api/Usuarios/ValidarTokenEmail", new { Email = "cadastro@x", Tipo = 1, Token = token }))["Sucesso"]);
            Assert.False((bool)(await _api.Post("api/Usuarios/ValidarTokenEmail", new { Email = "cadastro@x", Tipo = 1, Token = token }))["Sucesso"]);
            _api.Gravar(new UsuarioToken { Email = "cadastro@x", Tipo = TipoToken.ConfirmacaoEmail, Token = "123456", DataExpiracao = DateTime.Now.AddMinutes(-1) });
            Assert.Equal("Código inválido ou expirado.", (await _api.Post("api/Usuarios/ValidarTokenEmail", new { Email = "cadastro@x", Tipo = 1, Token = "123456" }))["Mensagem"]);
            Assert.True((bool)(await _api.Get("api/Usuarios/ExisteConsumidorPorInscricao?inscricao=20000000001"))["Data"]);
            Assert.False((bool)(await _api.Get("api/Usuarios/ExisteConsumidorPorInscricao?inscricao=99"))["Data"]);
        }

        [Fact]
        public async Task Autenticacao_por_email_inscricao_social_e_chatbot()
        {
            var consumidor = await CriarUsuario("login@x", "20000000002");
            _api.Gravar(new Uc { Codigo = 2002, CodigoConsumidor = consumidor });
            Assert.True(await Entrar("login@x", "senha1"));
            Assert.True(await Entrar("20000000002", "senha1"));
            Assert.False(await Entrar("login@x", "errada"));
            var id = _api.Ler(db => db.Usuario.Single(u => u.Email == "login@x").Id);
            Assert.Equal(new[] { true, true, false }, _api.Ler(db => db.LogConexao.Where(l => l.IdUsuario == id).OrderBy(l => l.Codigo).Select(l => l.Sucesso).ToList()));
            Assert.Equal("login@x", (await _api.Post("api/Auth/Social", new { Email = "login@x" }))["Data"]["Email"]);
            Assert.True((bool)(await _api.Post("api/Auth/ChatBot", new { CodigoUc = 2002, Inscricao = "20000000002" }))["Sucesso"]);
            Assert.False((bool)(await _api.Post("api/Auth/ChatBot", new { CodigoUc = 2002, Inscricao = "20000000001" }))["Sucesso"]);
            await _api.Post("api/Usuarios/SalvarLogConexao2ViaRapida", new { CodigoUc = 2002 });
            Assert.True(_api.Ler(db => db.LogConexao.Any(l => l.CodigoUc == 2002 && l.Tipo == Dominio.Infra.TipoLogsConexao.UcsAdicionaisPagtoGeral)));
        }
    
        [Fact]
        public async Task Redefinicao_de_senha_e_troca_de_email()
        {
            await CriarUsuario("senha@x", "20000000003");
            await _api.Post("api/Usuarios/GerarTokenEmail", new { Email = "senha@x", Tipo = 2 });
            var codigo = Token("senha@x", TipoToken.RedefinicaoSenha);
            Assert.True((bool)(await _api.Get($"api/Usuarios/ValidarCodigoRedefinicaoSenha?Email=senha@x&Codigo={codigo}"))["Data"]);
            Assert.False((bool)(await _api.Post("api/Usuarios/RedefinirSenha", new { Email = "senha@x", Codigo = "x", NovaSenha = "nova" }))["Sucesso"]);
            Assert.True((bool)(await _api.Post("api/Usuarios/RedefinirSenha", new { Email = "senha@x", Codigo = codigo, NovaSenha = "nova" }))["Sucesso"]);
            Assert.False(await Entrar("senha@x", "senha1"));
            Assert.True(await Entrar("senha@x", "nova"));
            Assert.False((bool)(await _api.Post("api/Usuarios/AlterarEmail", new { EmailAtual = "senha@x", Senha = "errada", NovoEmail = "novo@x" }))["Sucesso"]);
            Assert.True((bool)(await _api.Post("api/Usuarios/AlterarEmail", new { EmailAtual = "senha@x", Senha = "nova", NovoEmail = "novo@x" }))["Sucesso"]);
            Assert.True(await Entrar("novo@x", "nova"));
        }

        [Fact]
        public async Task Politica_de_privacidade_e_links()
        {
            await CriarUsuario("politica@x", "20000000004");
            Assert.False((bool)(await _api.Get("api/Usuarios/RecuperarAceitePoliticaPrivacidade?emailInscricao=politica@x"))["Data"]);
            await _api.Post("api/Usuarios/AtualizarAceitePoliticaPrivacidade", new { EmailInscricao = "20000000004", Aceite = true });
            Assert.True((bool)(await _api.Get("api/Usuarios/RecuperarAceitePoliticaPrivacidade?emailInscricao=politica@x"))["Data"]);
            await _api.Post("api/Usuarios/AtualizarAceitePoliticaPrivacidade", new { EmailInscricao = "politica@x", Aceite = false });
            Assert.False((bool)(await _api.Get("api/Usuarios/RecuperarAceitePoliticaPrivacidade?emailInscricao=20000000004"))["Data"]);
            Assert.Equal("http://conta", (await _api.Get("api/Usuarios/RecuperarUrlEntendaSuaConta"))["Data"]);
            Assert.Equal("http://politica", (await _api.Get("api/Usuarios/RecuperarUrlPoliticasPrivacidade"))["Data"]);
        }

        [Fact]
        public async Task Ucs_e_servicos_solicitados_do_consumidor()
        {
            _api.Gravar(new Consumidor { Codigo = 2005, Inscricao = "20000000005" }, new Uc { Codigo = 2051, CodigoConsumidor = 2005 }, new Uc { Codigo = 2052, CodigoConsumidor = 2005 });
            var antigo = new Atendimento { CodigoUc = 2051, CodigoConsumidor = 2005, DataAbertura = new DateTime(2020, 1, 1) };
            var novo = new Atendimento { CodigoUc = 2052, CodigoConsumidor = 2005, DataAbertura = new DateTime(2024, 1, 1) };
            _api.Gravar(antigo, novo);
            _api.Gravar(new Atendimento { CodigoUc = 2051, CodigoConsumidor = 2005, DataAbertura = new DateTime(2024, 2, 1), CodigoAtendimentoPai = antigo.Codigo });
            Assert.Equal(new[] { 2051, 2052 }, (await _api.Get("api/Usuarios/RecuperarUCsAdcionaisConsumidor?inscricao=20000000005"))["Data"].Select(u => (int)u["Codigo"]).OrderBy(c => c));
            Assert.Equal(new[] { novo.Codigo, antigo.Codigo }, (await _api.Get("api/Usuarios/RecuperarServicosSolicitados?CodigoConsumidor=2005"))["Data"].Select(a => (int)a["Codigo"]));
            Assert.Equal(new[] { antigo.Codigo }, (await _api.Get("api/Usuarios/RecuperarServicosSolicitadosApp?CodigoUc=2051"))["Data"].Select(a => (int)a["Codigo"]));
            Assert.Equal(new[] { novo.Codigo }, (await _api.Get("api/Usuarios/RecuperarServicosSolicitadosApp?CodigoConsumidor=2005&DataInicio=2023-01-01&DataFim=2025-01-01"))["Data"].Select(a => (int)a["Codigo"]));
            Assert.Equal(antigo.Codigo, (int)(await _api.Get($"api/Usuarios/RecuperarAtendimentosFilhoApp/{antigo.Codigo}"))["Data"].Single()["CodigoAtendimentoPai"]);
        }
    }
}
