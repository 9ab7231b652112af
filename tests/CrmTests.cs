using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dominio.Enums;
using Dominio.ModuloGeral;
using Dominio.ModuloGeral.Contratos;
using Xunit;

namespace Tests
{
    [Collection("Api")]
    public class CrmTests
    {
        private readonly ApiFabrica _api;
        public CrmTests(ApiFabrica api) => _api = api;

        private Atendimento NovoAtendimento(long uc)
        {
            var atendimento = new Atendimento { CodigoUc = uc, CodigoConsumidor = 5000, Situacao = SituacaoAtendimento.Aberto };
            _api.Gravar(atendimento);
            return atendimento;
        }

        [Fact]
        public async Task Registros_de_autoatendimento_e_vinculo_ao_atendimento()
        {
            _api.Gravar(new Consumidor { Codigo = 5000, Inscricao = "50000000000" });
            var atendimento = NovoAtendimento(5001);
            var solicitacao = (int)(await _api.Post("api/Uc/InsereSolicitacaoCrmSolicitacoes", new { CodigoUc = 5001, CodigoConsumidor = 5000, Tipo = "Ligação", Descricao = "Nova ligação" }))["Data"];
            await _api.Post("api/Uc/AtualizarAtendimentoCrmSolicitacoes", new { Codigo = solicitacao, CodigoAtendimento = atendimento.Codigo });
            Assert.Equal(atendimento.Codigo, _api.Ler(db => db.CrmSolicitacoes.Find(solicitacao).CodigoAtendimento));
            var via = (int)(await _api.Post("api/Servicos/InserirCrm2Via", new { CodigoUc = 5001, CodigoFatura = 1 }))["Data"]["id"];
            await _api.Post("api/Uc/AtualizarAtendimentoCrm2Via", new { Codigo = via, CodigoAtendimento = atendimento.Codigo });
            Assert.Equal(atendimento.Codigo, _api.Ler(db => db.Crm2Via.Find(via).CodigoAtendimento));
            await _api.Cliente.DeleteAsync($"api/Servicos/RemoverCrm2Via/{via}");
            Assert.Null(_api.Ler(db => db.Crm2Via.Find(via)));
            var log = (int)(await _api.Post("api/Servicos/InserirCrmLogsImpressao", new { CodigoUc = 5001, Documento = "2ª via" }))["Data"]["id"];
            Assert.Equal("2ª via", _api.Ler(db => db.CrmLogsImpressao.Find(log).Documento));
            await _api.Post("api/Servicos/NiveisDeTensao", new { CodigoUc = 5001, CodigoConsumidor = 5000, Descricao = "220 V" });
            Assert.True(_api.Ler(db => db.CrmNivelDeTensao.Any(n => n.CodigoUc == 5001 && n.Descricao == "220 V")));
            await _api.Post("api/SolicitacaoDeFornecimento/Inserir", new { Nome = "Rui", Inscricao = "50000000009", Municipio = "Cidade" });
            Assert.True(_api.Ler(db => db.SolicitacaoFornecimento.Any(s => s.Inscricao == "50000000009" && s.Nome == "Rui")));
            await _api.Post("api/Uc/AtualizaTipoAtendWeb", new { CodigoAtendimento = atendimento.Codigo, TipoAtendWeb = 4 });
            await _api.Post("api/Uc/AtualizarAtendimentoAlteracaoCadastral", new { CodigoAtendimento = atendimento.Codigo, CodigoConsumidor = 5000, Email = "novo@x", Telefone = "5599" });
            var consumidor = _api.Ler(db => db.Consumidor.Find(5000));
            var concluido = _api.Ler(db => db.Atendimento.Find(atendimento.Codigo));
            Assert.Equal(("novo@x", "5599", SituacaoAtendimento.Concluido, 4), (consumidor.Email, consumidor.Telefone, concluido.Situacao, concluido.TipoAtendWeb.Value));
        }

        [Fact]
        public async Task Anexos_dos_atendimentos_e_das_ucs_adicionais()
        {
            _api.Gravar(new Consumidor { Codigo = 5100, Inscricao = "51000000000" });
            var comAnexo = new Atendimento { CodigoUc = 5101, CodigoConsumidor = 5100 };
            _api.Gravar(comAnexo, new Atendimento { CodigoUc = 5102, CodigoConsumidor = 5100 });
            await _api.Post("api/Uc/InserirDocsServicos", new { CodigoAtendimento = comAnexo.Codigo, NomeArquivo = "conta.pdf", Arquivo = new byte[] { 1, 2 } });
            Assert.Equal(comAnexo.Codigo, (int)(await _api.Get("api/Uc/BuscaAtendimentosComAnexos?inscricaoConsumidor=51000000000"))["Data"].Single()["Codigo"]);
            Assert.Equal(new[] { 5101, 5102 }, (await _api.Post("api/Uc/VAtendimentoUc", new[] { 5101, 5102 }))["Data"].Select(a => (int)a["CodigoUc"]).OrderBy(c => c));
            await _api.Post("api/CrmUcAdd/InserirCrmUcAdd", new { CodigoUc = 5103, Inscricao = "51000000000", Email = "uc@x" });
            var codigo = _api.Ler(db => db.CrmUcAdd.Single(c => c.CodigoUc == 5103).Codigo);
            await _api.Post("api/CrmUcAdd/AdcionarCrmUcAddAnexos", new { CodigoCrmUcAdd = codigo, NomeArquivo = "doc.pdf", Arquivo = new byte[] { 3 } });
            Assert.Equal(1, (int)(await _api.Get("api/CrmUcAdd"))["Data"].Single(c => (int)c["Codigo"] == codigo)["QuantidadeAnexos"]);
        }

        [Fact]
        public async Task Contratos_de_adesao_pendentes_de_impressao()
        {
            var contrato = new ContratoAdesao { CodigoUc = 5201, CodigoConsumidor = 5200, Descricao = "Contrato" };
            _api.Gravar(contrato, new ContratoAdesao { CodigoUc = 5201, CodigoConsumidor = 5200, DataImpressao = System.DateTime.Now });
            Assert.Equal(contrato.Codigo, (int)(await _api.Get("api/ContratoAdesaoImpressao/GetContratosAdesao?CodigoUc=5201&CodigoConsumidor=5200"))["Data"].Single()["Codigo"]);
            await _api.Post("api/ContratoAdesaoImpressao/ConfirmarImpressaoContratoAneel", new { contrato.Codigo });
            await _api.Post("api/ContratoAdesaoImpressao/AtualizarAtendimentoImpressaoContratoAneel", new { contrato.Codigo, CodigoAtendimento = 52 });
            Assert.Empty((await _api.Get("api/ContratoAdesaoImpressao/GetContratosAdesao?CodigoUc=5201&CodigoConsumidor=5200"))["Data"]);
            Assert.Equal(52, _api.Ler(db => db.ContratoAdesao.Find(contrato.Codigo).CodigoAtendimento));
        }

        [Fact]
        public async Task Dados_da_uc_no_portal()
        {
            await _api.Post("api/Uc/SalvarAvUc", new { CodigoUc = 5301, Apelido = "Casa", FaturaDigital = true });
            await _api.Post("api/Uc/SalvarAvUc", new { CodigoUc = 5301, Apelido = "Sítio", FaturaDigital = false });
            var avUc = (await _api.Post("api/Uc/RecuperarAvUc", new[] { 5301 }))["Data"].Single();
            Assert.Equal(("Sítio", false), ((string)avUc["Apelido"], (bool)avUc["FaturaDigital"]));
        }

        [Fact]
        public async Task Envio_de_documento_ao_servidor_de_documentos()
        {
            var formulario = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 7, 8 }), "Arquivo", "rg.pdf" }, { new StringContent("RG"), "Titulo" }, { new StringContent("9"), "Processos[0].Codigo" } };
            Assert.True((bool)Newtonsoft.Json.Linq.JToken.Parse(await (await _api.Cliente.PostAsync("api/Docs", formulario)).Content.ReadAsStringAsync())["Sucesso"]);
            var pasta = _api.Ler(db => db.UseSistemas.Find(530).UrlIntegracaoDocs);
            Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(Path.Combine(pasta, "rg.pdf")));
            Assert.Contains("\"Codigo\":9", File.ReadAllText(Path.Combine(pasta, "rg.pdf.json")));
        }
    }
}
