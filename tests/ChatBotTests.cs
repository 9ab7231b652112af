/*
 * Integration tests of the chatbot endpoints under api/AtendChatBot/: Uc data, debts, cut-off,
 * self-reading, reconnection, protocols and payment. Every test works on consumer 7000 and its
 * three Ucs. 7001 is cut and its bill is paid. 7002 is connected and its bill 70002 is overdue by
 * a day. 7003 is cut and has a bill due in nine days. These rows are seeded once and shared by all
 * tests in the class.
 */
namespace Tests
{
    [Collection("Api")]
    public class ChatBotTests
    {
        /// <summary>
        /// Q selects Uc 7002 of consumer 7000, the one with the overdue bill.
        /// </summary>
        private const string C = "api/AtendChatBot/", Q = "codigoUc=7002&codigoConsumidor=7000";
        private readonly ApiFabrica _api;

        public ChatBotTests(ApiFabrica api)
        {
            _api = api;
            // xUnit builds a new instance for each test, so this constructor runs each time. Once
            // Uc 7001 is found in the shared database, seeding is skipped.
            if (_api.Ler(db => db.Uc.Find(7001L)) != null) return;
            Uc Cortada(long codigo) => new Uc { Codigo = codigo, CodigoConsumidor = 7000, Situacao = SituacaoUc.Cortada, CodigoCalendario = 70 };
            _api.Gravar(new Consumidor { Codigo = 7000, Nome = "Bia" }, Cortada(7001), Cortada(7003), new Uc { Codigo = 7002, CodigoConsumidor = 7000, Situacao = SituacaoUc.Ligada, CodigoCalendario = 71 },
                new CalendarioLeitura { CodigoCalendario = 70, DataLeitura = DateTime.Today.AddDays(3) }, new CalendarioLeitura { CodigoCalendario = 71, DataLeitura = DateTime.Today.AddDays(10) },
                new Fatura { CodigoUc = 7001, CodigoConsumidor = 7000, DataPagamento = DateTime.Today },
                new Fatura { Codigo = 70002, CodigoUc = 7002, CodigoConsumidor = 7000, DataVencimento = DateTime.Today.AddDays(-1), Valor = 55.5m },
                new Fatura { CodigoUc = 7003, CodigoConsumidor = 7000, DataVencimento = DateTime.Today.AddDays(9), Valor = 9m });
        }

        [Fact]
        public async Task Uc_e_debitos()
        {
            Assert.Equal("Bia", (await _api.Dados(C + "RecuperarDadosUc?codigoUc=7002"))["Consumidor"]["Nome"]);
            Assert.Equal(70002, (int)(await _api.Dados(C + "RecuperarDadosDebitos?" + Q)).Single()["Codigo"]);
            Assert.Equal(55.5m, (decimal)(await _api.Dados(C + "RecuperarDadosTotalDebitos?" + Q))["Valor"]);
            Assert.Equal(70002, (int)(await _api.Dados(C + "RecuperarUltimaFaturaUc?" + Q))["Codigo"]);
            Assert.True((bool)(await _api.Dados(C + "RecuperarDadosCorte?" + Q))["PodeSerCortada"]);
            // 7003 is expected not to be eligible, since its only bill is not yet due.
            Assert.False((bool)(await _api.Dados(C + "RecuperarDadosCorte?codigoUc=7003&codigoConsumidor=7000"))["PodeSerCortada"]);
        }

        [Fact]
        public async Task Autoleitura_so_perto_da_proxima_leitura()
        {
            // 7001's calendar reads in 3 days and 7002's in 10, against the DiasAutoLeitura of 5
            // that ApiFabrica seeds. Only 7001 is expected to be allowed.
            Assert.True((bool)(await _api.Dados(C + "RecuperaDadosInformarAutoLeitura?codigoUc=7001"))["PodeInformar"]);
            Assert.False((bool)(await _api.Dados(C + "RecuperaDadosInformarAutoLeitura?codigoUc=7002"))["PodeInformar"]);
        }

        [Fact]
        public async Task Religacao()
        {
            Assert.True((bool)(await _api.Dados(C + "RecuperarDadosParaReligacao?codigoUc=7001"))["PodeSolicitar"]);
            // The returned protocol is looked up in the database to check that the atendimento was
            // saved as a Religacao for 7001.
            var protocolo = (string)(await _api.Post(C + "GerarReligacaoChatBot", new { CodigoUc = 7001, CodigoConsumidor = 7000 }))["Data"];
            Assert.Equal(TipoAtendimento.Religacao, _api.Ler(db => db.Atendimento.Single(a => a.Protocolo == protocolo && a.CodigoUc == 7001).Tipo));
            // This loop must stay after the call above: its first case expects the religação just
            // created to block a second one. 7002 is not cut, and 7003 still has an open bill.
            foreach (var (uc, motivo) in new[] { (7001, "Já há uma religação em aberto para a UC."), (7002, "A UC não está cortada."), (7003, "A UC tem faturas em aberto.") })
                Assert.Equal(motivo, (await _api.Post(C + "GerarReligacaoChatBot", new { CodigoUc = uc, CodigoConsumidor = 7000 }))["Mensagem"]);
        }

        [Fact]
        public async Task Protocolo_e_vinculo_ao_atendimento()
        {
            var atendChatBot = (await _api.Post(C + "GeraProtocoloInsereAtendChatBot", new { CodigoUc = 7001, CodigoConsumidor = 7000, Assunto = "Religação" }))["Data"];
            // The protocol is expected to be today's date as yyyyMMdd followed by the new code in
            // six digits, so code 42 would end in 000042.
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd") + ((int)atendChatBot["Codigo"]).ToString("D6"), atendChatBot["Protocolo"]);
            // 71 is just an atendimento code chosen for the link; the check reads it back from the
            // saved AtendChatBot row.
            await _api.Post(C + "VincularChatBotAtendWeb", new { CodigoAtendChatBot = (int)atendChatBot["Codigo"], CodigoAtendimento = 71 });
            Assert.Equal(71, _api.Ler(db => db.AtendChatBot.Find((int)atendChatBot["Codigo"]).CodigoAtendimento));
        }

        [Fact]
        public async Task Pagamento_por_flexpag_e_pix()
        {
            // The link is expected to be the payment URL seeded in ParamCrm with the Uc appended
            // as a query parameter.
            Assert.Equal("http://flexpag?uc=7002", (await _api.Post(C + "RecuperarLinkPagtoFlexpag", new { CodigoUc = 7002 }))["Data"]);
            // 7001's only bill is paid, and this call is expected to fail.
            Assert.False(await _api.Ok(C + "RecuperarLinkPagtoFlexpag", new { CodigoUc = 7001 }));
            // The whole copy-and-paste payload for bill 70002 is compared verbatim as one string.
            Assert.Equal("00020126390014br.gov.bcb.pix0117pix@distribuidora520400005303986540555.505802BR5913Distribuidora6006Cidade62120508FAT7000263041FAB",
                (await _api.Dados(C + "RecuperarDadosPix?codigoFatura=70002"))["PixCopiaECola"]);
        }
    }
}
