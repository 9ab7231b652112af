/*
 * Integration tests of the CRM write endpoints: self-service requests and their link to an
 * atendimento, second copies, print logs, voltage levels, supply requests, register changes,
 * attachments, membership contracts, per-Uc portal data and document upload. Each test posts
 * through the API and then reads the database through ApiFabrica.Ler to check what was stored,
 * using codes in its own 5000–5399 range.
 */
using Dominio.ModuloGeral.Contratos;

namespace Tests
{
    [Collection("Api")]
    public class CrmTests
    {
        private const string U = "api/Uc/", S = "api/Servicos/", A = "api/ContratoAdesaoImpressao/";
        private readonly ApiFabrica _api;
        public CrmTests(ApiFabrica api) => _api = api;

        [Fact]
        public async Task Registros_de_autoatendimento_e_vinculo_ao_atendimento()
        {
            var atendimento = new Atendimento { CodigoUc = 5001, CodigoConsumidor = 5000 };
            _api.Gravar(new Consumidor { Codigo = 5000 }, atendimento);
            // The new request's code comes back as Data itself. It is paired with the
            // atendimento's code, which Gravar filled in.
            var vinculo = new { Codigo = (int)(await _api.Post(U + "InsereSolicitacaoCrmSolicitacoes", new { CodigoUc = 5001, Tipo = "Ligação" }))["Data"], CodigoAtendimento = atendimento.Codigo };
            await _api.Post(U + "AtualizarAtendimentoCrmSolicitacoes", vinculo);
            Assert.Equal(atendimento.Codigo, _api.Ler(db => db.CrmSolicitacoes.Find(vinculo.Codigo).CodigoAtendimento));
            // Unlike the request above, this reply nests the new code as Data.id.
            var via = (int)(await _api.Post(S + "InserirCrm2Via", new { CodigoUc = 5001 }))["Data"]["id"];
            await _api.Post(U + "AtualizarAtendimentoCrm2Via", new { Codigo = via, CodigoAtendimento = 5 });
            Assert.Equal(5, _api.Ler(db => db.Crm2Via.Find(via).CodigoAtendimento));
            // The DELETE's reply is not checked. The removal is shown by Find returning null in a
            // fresh context.
            await _api.Cliente.DeleteAsync($"{S}RemoverCrm2Via/{via}");
            Assert.Null(_api.Ler(db => db.Crm2Via.Find(via)));
            var log = (int)(await _api.Post(S + "InserirCrmLogsImpressao", new { Documento = "2ª via" }))["Data"]["id"];
            Assert.Equal("2ª via", _api.Ler(db => db.CrmLogsImpressao.Find(log).Documento));
            await _api.Post(S + "NiveisDeTensao", new { Descricao = "220 V" });
            await _api.Post("api/SolicitacaoDeFornecimento/Inserir", new { Nome = "Rui" });
            // Both inserts are checked together in one query.
            Assert.True(_api.Ler(db => db.CrmNivelDeTensao.Any(n => n.Descricao == "220 V") && db.SolicitacaoFornecimento.Any(s => s.Nome == "Rui")));
            await _api.Post(U + "AtualizaTipoAtendWeb", new { CodigoAtendimento = atendimento.Codigo, TipoAtendWeb = 4 });
            // This one call is expected both to change the consumer's e-mail and phone and to move
            // the atendimento to Concluido.
            await _api.Post(U + "AtualizarAtendimentoAlteracaoCadastral", new { CodigoAtendimento = atendimento.Codigo, CodigoConsumidor = 5000, Email = "novo@x", Telefone = "5599" });
            var consumidor = _api.Ler(db => db.Consumidor.Find(5000));
            var concluido = _api.Ler(db => db.Atendimento.Find(atendimento.Codigo));
            // Compared as one tuple, so a single assertion covers the consumer row and the
            // atendimento row, which were read in separate contexts.
            Assert.Equal(("novo@x", "5599", SituacaoAtendimento.Concluido, 4), (consumidor.Email, consumidor.Telefone, concluido.Situacao, concluido.TipoAtendWeb.Value));
        }

        [Fact]
        public async Task Anexos_dos_atendimentos_e_das_ucs_adicionais()
        {
            // The attachment search goes by the consumer's Inscricao, 51.
            _api.Gravar(new Consumidor { Codigo = 5100, Inscricao = "51" });
            var comAnexo = new Atendimento { CodigoUc = 5101, CodigoConsumidor = 5100 };
            _api.Gravar(comAnexo, new Atendimento { CodigoUc = 5102, CodigoConsumidor = 5100 });
            // Only the first atendimento gets a document, so the search by inscription is expected
            // to return that one alone.
            await _api.Post(U + "InserirDocsServicos", new { CodigoAtendimento = comAnexo.Codigo });
            Assert.Equal(comAnexo.Codigo, (int)(await _api.Dados(U + "BuscaAtendimentosComAnexos?inscricaoConsumidor=51")).Single()["Codigo"]);
            // Order is applied because the order of the reply is not part of the expectation.
            Assert.Equal(new[] { 5101, 5102 }, (await _api.Post(U + "VAtendimentoUc", new[] { 5101, 5102 }))["Data"].Select(a => (int)a["CodigoUc"]).Order());
            await _api.Post("api/CrmUcAdd/InserirCrmUcAdd", new { CodigoUc = 5103 });
            var codigo = _api.Ler(db => db.CrmUcAdd.Single(c => c.CodigoUc == 5103).Codigo);
            await _api.Post("api/CrmUcAdd/AdcionarCrmUcAddAnexos", new { CodigoCrmUcAdd = codigo });
            // The listing holds every CrmUcAdd row, so the one under test is picked by code. It
            // should show the one attachment added above.
            Assert.Equal(1, (int)(await _api.Dados("api/CrmUcAdd")).Single(c => (int)c["Codigo"] == codigo)["QuantidadeAnexos"]);
        }

        [Fact]
        public async Task Contratos_de_adesao_pendentes_de_impressao()
        {
            var contrato = new ContratoAdesao { CodigoUc = 5201, CodigoConsumidor = 5200 };
            // Two contracts for the same Uc: the first leaves DataImpressao unset and the second
            // sets it to default(DateTime). Only the first is expected to be pending.
            _api.Gravar(contrato, new ContratoAdesao { CodigoUc = 5201, CodigoConsumidor = 5200, DataImpressao = default(System.DateTime) });
            Assert.Equal(contrato.Codigo, (int)(await _api.Dados(A + "GetContratosAdesao?CodigoUc=5201&CodigoConsumidor=5200")).Single()["Codigo"]);
            await _api.Post(A + "ConfirmarImpressaoContratoAneel", new { contrato.Codigo });
            await _api.Post(A + "AtualizarAtendimentoImpressaoContratoAneel", new { contrato.Codigo, CodigoAtendimento = 52 });
            // After the print is confirmed, no pending contract should remain for the Uc.
            Assert.Empty((await _api.Dados(A + "GetContratosAdesao?CodigoUc=5201&CodigoConsumidor=5200")));
            Assert.Equal(52, _api.Ler(db => db.ContratoAdesao.Find(contrato.Codigo).CodigoAtendimento));
        }

        [Fact]
        public async Task Dados_da_uc_no_portal()
        {
            await _api.Post(U + "SalvarAvUc", new { CodigoUc = 5301, Apelido = "Casa", FaturaDigital = true });
            // A second save for the same Uc is expected to overwrite the first rather than add a
            // row, and Single below also checks that.
            await _api.Post(U + "SalvarAvUc", new { CodigoUc = 5301, Apelido = "Sítio", FaturaDigital = false });
            var avUc = (await _api.Post(U + "RecuperarAvUc", new[] { 5301 }))["Data"].Single();
            Assert.Equal(("Sítio", false), ((string)avUc["Apelido"], (bool)avUc["FaturaDigital"]));
        }

        [Fact]
        public async Task Envio_de_documento_ao_servidor_de_documentos()
        {
            // A unique name lets the stored file be found by its suffix, even when files from
            // earlier runs remain in the folder.
            var nome = Guid.NewGuid() + ".pdf";
            // "Processos[0].Codigo" is the form-field naming that the model binder maps to the
            // first element of a Processos list.
            var formulario = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 7, 8 }), "Arquivo", nome }, { new StringContent("9"), "Processos[0].Codigo" } };
            await _api.Cliente.PostAsync("api/Docs", formulario);
            // The file is expected in the folder that UseSistemas 530 names, under a name ending
            // in the upload's name, with its metadata in a .json file beside it.
            var arquivo = Directory.GetFiles(_api.Ler(db => db.UseSistemas.Find(530).UrlIntegracaoDocs), "*" + nome).Single();
            Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(arquivo));
            Assert.Contains("\"Codigo\":9", File.ReadAllText(arquivo + ".json"));
        }
    }
}
