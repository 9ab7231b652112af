/*
 * Integration tests of the consumer-facing read endpoints: tariff flag, reading calendar,
 * consumption history, requests, notifications, power outage, scheduled shutdowns and
 * microgeneration. Apart from the fixture's seed, each test writes its own rows through
 * ApiFabrica.Gravar, using codes in its own 6000–6399 range, and then checks the replies' Data
 * member.
 */
namespace Tests
{
    [Collection("Api")]
    public class AppConsumidorTests
    {
        private const string G = "api/UcMicrogeracao/";
        private readonly ApiFabrica _api;
        private static readonly DateTime Hoje = DateTime.Today;
        public AppConsumidorTests(ApiFabrica api) => _api = api;

        [Fact]
        public async Task Bandeira_calendario_e_consumo()
        {
            // Every bill belongs to Uc 6001 of consumer 6000; only the month and the kWh vary.
            Fatura F(DateTime mes, decimal kwh) => new Fatura { CodigoUc = 6001, CodigoConsumidor = 6000, MesReferencia = mes, ConsumoKwh = kwh };
            // Calendar 61 has no reading date and no Uc linked to it, so the query for 6001 should
            // return only calendar 60's date.
            _api.Gravar(new Uc { Codigo = 6001, CodigoCalendario = 60 }, new CalendarioLeitura { CodigoCalendario = 60, DataLeitura = Hoje.AddDays(3) }, new CalendarioLeitura { CodigoCalendario = 61 },
                F(Hoje.AddYears(-2), 500), F(Hoje.AddMonths(-2), 100), F(Hoje.AddMonths(-1), 300));
            // The Amarela flag comes from the BandeiraTarifaria row that ApiFabrica seeds for the
            // current month.
            Assert.Equal((int)TipoBandeira.Amarela, (int)(await _api.Dados("api/BandeiraTarifariaMensal/GetBandeiraTarifariaMes"))["Bandeira"]);
            Assert.Equal(Hoje.AddDays(3), (DateTime)(await _api.Dados("api/CalendarioLeitura/GetCalendarioLeituraPorUc?codigoUc=6001")).Single()["DataLeitura"]);
            // With qtdAnos=1, the 500 kWh bill from two years ago is expected to be left out,
            // leaving 100 and 300 in month order.
            Assert.Equal(new[] { 100m, 300m }, (await _api.Dados("api/HistoricoConsumo/GetHistoricoDeConsumo?qtdAnos=1&codigoUc=6001&codigoConsumidor=6000")).Select(f => (decimal)f["ConsumoKwh"]));
            var info = (await _api.Post("api/Uc/RecuperarDadosInfoConsumoHistorico", 6001))["Data"];
            // The code 6001 is posted as the bare JSON body. Here all three bills count: the mean
            // is (500 + 100 + 300) / 3 = 300, the latest is last month's 300, the largest is 500
            // and the smallest is 100.
            Assert.Equal(new[] { 300m, 300m, 500m, 100m }, new[] { "Media", "Ultimo", "Maior", "Menor" }.Select(c => (decimal)info[c]));
        }

        [Fact]
        public async Task Historico_de_solicitacoes_e_notificacoes()
        {
            // Both atendimentos belong to consumer 6100 but to different Ucs, opened nine days
            // apart, so filtering by consumer and filtering by Uc give different answers.
            var antigo = new Atendimento { CodigoUc = 6101, CodigoConsumidor = 6100, DataAbertura = Hoje.AddDays(-9) };
            var recente = new Atendimento { CodigoUc = 6102, CodigoConsumidor = 6100, DataAbertura = Hoje };
            // Every notice started three days ago. fim sets the end relative to today, so -1 gives
            // a notice that ended yesterday.
            Notificacao N(long? uc, string titulo, int fim) => new Notificacao { CodigoUc = uc, Titulo = titulo, DataInicio = Hoje.AddDays(-3), DataFim = Hoje.AddDays(fim) };
            // For 6101 the seed holds its own live notice, a general one with no Uc, an expired
            // one, and one for another Uc.
            _api.Gravar(antigo, recente, N(6101, "UC", 1), N(null, "Geral", 1), N(6101, "Vencida", -1), N(6102, "Outra", 1));
            // qtdServicos=1 keeps only the newest atendimento, opened today. Its Codigo can be
            // read here because Gravar filled it in on save.
            Assert.Equal(new[] { recente.Codigo }, (await _api.Dados("api/HistoricoSolicitacoes/GetHistoricoSolicitacoes?qtdServicos=1&codigoConsumidor=6100")).Select(a => (int)a["Codigo"]));
            Assert.Equal(new[] { antigo.Codigo }, (await _api.Dados("api/HistoricoSolicitacoes/GetHistoricoSolicitacoes?qtdServicos=5&codigoUc=6101")).Select(a => (int)a["Codigo"]));
            // Only 6101's live notice and the general one are expected. Order removes any
            // dependence on the reply's ordering.
            Assert.Equal(new[] { "Geral", "UC" }, (await _api.Dados("api/Notificacao/RecuperaNotificacoes?codigoUc=6101")).Select(n => (string)n["Titulo"]).Order());
        }

        [Fact]
        public async Task Falta_de_energia_e_desligamentos_programados()
        {
            // The first check expects this open FaltaDeEnergia atendimento to mark 6201 as without
            // power.
            var falta = new Atendimento { CodigoUc = 6201, Tipo = TipoAtendimento.FaltaDeEnergia, Situacao = SituacaoAtendimento.Aberto };
            // Each shutdown lasts one day, starting dias days from today: D(-3, ...) ended two
            // days ago and D(1, ...) starts tomorrow.
            DesligamentoProgramado D(int dias, string motivo) => new DesligamentoProgramado { Municipio = "Vila", Bairro = "Alto", DataInicio = Hoje.AddDays(dias), DataFim = Hoje.AddDays(dias + 1), Motivo = motivo };
            _api.Gravar(falta, new Consumidor { Codigo = 6200 }, new Uc { Codigo = 6201, CodigoConsumidor = 6200, Municipio = "Vila", Bairro = "Alto" }, D(1, "Obra"), D(-3, "Encerrado"));
            Assert.True((bool)await _api.Dados("api/UcSemEnergia/GetVerificarSeUcEstaSemEnergia?codigoUc=6201"));
            falta.Situacao = SituacaoAtendimento.Concluido;
            // Ler serves as a write here. Update attaches the detached object to a new context and
            // marks all its columns changed, so the new Situacao is saved.
            _api.Ler(db => { db.Update(falta); return db.SaveChanges(); });
            Assert.False((bool)await _api.Dados("api/UcSemEnergia/GetVerificarSeUcEstaSemEnergia?codigoUc=6201"));
            // Only the future Obra shutdown is expected, both by Uc code and by the same Municipio
            // and Bairro.
            Assert.Equal("Obra", (await _api.Dados("api/Uc/RecuperarDesligamentosProgramados?CodigoUc=6201")).Single()["Motivo"]);
            Assert.Equal("Obra", (await _api.Post("api/Uc/RecuperarDesligamentosProgramadosPorEndereco", new { Municipio = "Vila", Bairro = "Alto" }))["Data"].Single()["Motivo"]);
            Assert.Equal("Alto", (await _api.Dados("api/FaleConoscoMobile/BuscarDadosUcFaleConosco/6201"))["Uc"]["Bairro"]);
            // Uc 1 is not seeded, so the reply is expected to carry Sucesso false.
            Assert.False((bool)(await _api.Get("api/FaleConoscoMobile/BuscarDadosUcFaleConosco/1"))["Sucesso"]);
        }

        [Fact]
        public async Task Microgeracao()
        {
            // Every row falls in one fixed year, so the month order follows mes.
            MicrogeracaoHistorico M(long uc, long geradora, int mes, decimal gerada, decimal consumida, decimal saldo) =>
                new MicrogeracaoHistorico { CodigoUc = uc, CodigoUcGeradora = geradora, MesReferencia = new DateTime(2026, mes, 1), EnergiaGerada = gerada, EnergiaConsumida = consumida, SaldoCreditos = saldo };
            // 6301 generates for itself in months 1 and 2. 6302 draws 40 from 6301 in month 1 and
            // 5 from another generator, 6309, in month 2.
            _api.Gravar(M(6301, 6301, 1, 300, 200, 100), M(6301, 6301, 2, 310, 150, 260), M(6302, 6301, 1, 0, 0, 40), M(6302, 6309, 2, 0, 0, 5));
            // The latest month's balance is expected: 260, not month 1's 100.
            Assert.Equal(260m, (decimal)(await _api.Dados(G + "RecuperarDadosGD?codigoUc=6301"))["SaldoCreditos"]);
            // Limited to generator 6301, 6302's balance is expected to be 40, ignoring the later 5
            // from 6309.
            Assert.Equal(40m, (decimal)(await _api.Dados(G + "RecuperarDadosGD?codigoUc=6302&ucVinculada=6301"))["SaldoCreditos"]);
            // The balances are expected back in the order of the posted pairs, 6302 first and then
            // 6301.
            Assert.Equal(new[] { 40m, 260m }, (await _api.Post(G + "RecuperarDadosGDVinculada", new[] { new { CodigoUc = 6302, CodigoUcGeradora = 6301 }, new { CodigoUc = 6301, CodigoUcGeradora = 6301 } }))["Data"].Select(g => (decimal)g["SaldoCreditos"]));
            Assert.Equal(new[] { 300m, 310m }, (await _api.Dados(G + "RecuperarHistoricoGd?codigoUc=6301")).Select(g => (decimal)g["EnergiaGerada"]));
            Assert.Equal(new[] { 200m, 150m }, (await _api.Dados(G + "RecuperarHistoricoGdGeracaoConsumo?codigoUc=6301")).Select(g => (decimal)g["EnergiaConsumida"]));
        }
    }
}
