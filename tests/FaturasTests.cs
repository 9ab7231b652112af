/*
 * Integration tests for the Uc invoice endpoints, run against the shared ApiFabrica in the "Api"
 * collection. The constructor seeds one consumer unit with a rural tariff and three invoices, and
 * every test asserts exact results derived from that data. The invoices are 40001 (November 2024,
 * paid, no taxes), 40002 (March 2025, open, with two items) and 40003 (May 2025, paid). Tests read
 * responses through _api.Dados or _api.Post and check side effects directly in the database
 * through _api.Ler.
 */
namespace Tests
{
    [Collection("Api")]
    public class FaturasTests
    {
        private const string U = "api/Uc/", Q = "codigoUc=4001&codigoConsumidor=4000";
        private readonly ApiFabrica _api;

        public FaturasTests(ApiFabrica api)
        {
            _api = api;
            // xUnit builds a new instance for each test, but the fixture and its database are
            // shared, so seeding is skipped once unit 4001 exists and the same keys are not
            // inserted twice.
            if (_api.Ler(db => db.Uc.Find(4001L)) != null) return;
            Fatura F(int codigo, int ano, int mes, decimal valor, decimal impostos, bool paga) => new Fatura { Codigo = codigo, CodigoUc = 4001, CodigoConsumidor = 4000,
                MesReferencia = new DateTime(ano, mes, 1), DataVencimento = new DateTime(ano, mes, 20), DataPagamento = paga ? new DateTime(ano, mes, 19) : null, Valor = valor, ValorImpostos = impostos };
            // Only 40002 has no DataPagamento, so it is the single open invoice that later
            // assertions on open debts, notices and restrictions rely on.
            var aberta = F(40002, 2025, 3, 123.45m, 5, false);
            aberta.Itens = new() { new FaturaItem { Descricao = "Energia" }, new FaturaItem { Descricao = "ICMS" } };
            _api.Gravar(new Uc { Codigo = 4001, Classe = ClasseConsumo.Rural, CodigoRegiao = 1 }, new Tarifa { Classe = ClasseConsumo.Rural, ValorKwh = 0.5m, AliquotaImpostos = 0.2m },
                F(40001, 2024, 11, 90, 0, true), aberta, F(40003, 2025, 5, 80, 4, true));
        }

        /// <summary>
        /// Projects each returned element's Codigo to an int array so whole result lists, order
        /// included, can be compared.
        /// </summary>
        private async Task<int[]> Codigos(string url) => (await _api.Dados(url)).Select(f => (int)f["Codigo"]).ToArray();

        [Fact]
        public async Task Faturas_da_uc()
        {
            // With no ano parameter the test expects only the 2025 invoices, in ascending order.
            // The years list is expected newest first.
            Assert.Equal(new[] { 40002, 40003 }, await Codigos(U + "RecuperarFaturasPorAno?" + Q));
            Assert.Equal(new[] { 40001 }, await Codigos(U + "RecuperarFaturasPorAno?" + Q + "&ano=2024"));
            Assert.Equal(new[] { 2025, 2024 }, (await _api.Dados(U + "RecuperarAnosComFatura?codigoUc=4001")).Select(a => (int)a));
            // 2024 is absent because its only invoice, 40001, was seeded with ValorImpostos 0.
            Assert.Equal(new[] { 2025 }, (await _api.Dados(U + "RecuperarAnosComImposto?codigoUc=4001")).Select(a => (int)a));
            Assert.Equal(new[] { "Energia", "ICMS" }, (await _api.Dados(U + "RecuperarDetalhesFatura?codigoFatura=40002"))["Itens"].Select(i => (string)i["Descricao"]).Order());
            Assert.Equal(40003, (int)(await _api.Dados(U + "RecuperarUltimaFaturaPagaUc?" + Q))["Codigo"]);
            Assert.Equal(90m, (decimal)(await _api.Dados(U + "RecuperarOutraFatura?codigoSequencial=40001"))["Valor"]);
            // Single() also asserts that exactly one notice exists. It covers the one open
            // invoice, 40002, with its full value.
            var aviso = (await _api.Dados(U + "BuscaAvisosComFaturasAbertas?codigoConsumidor=4000")).Single();
            Assert.Equal((4001, 1, 123.45m), ((int)aviso["CodigoUc"], (int)aviso["Quantidade"], (decimal)aviso["Valor"]));
            // The expected flag is false for the open 40002 and true both for the paid 40003 and
            // for a unit code, 9, that was never seeded.
            Assert.False((bool)(await _api.Dados(U + "VerificarRestricao2ViaFatura?" + Q + "&codigoFatura=40002")));
            Assert.True((bool)(await _api.Dados(U + "VerificarRestricao2ViaFatura?" + Q + "&codigoFatura=40003")));
            Assert.True((bool)(await _api.Dados(U + "VerificarRestricao2ViaFatura?codigoUc=9&codigoConsumidor=4000&codigoFatura=40002")));
        }

        [Fact]
        public async Task Codigo_de_barras_de_arrecadacao()
        {
            // Both strings must match exactly what the endpoint builds for invoice 40002.
            var codigo = (await _api.Dados(U + "GerarCodigoDeBarra?codigoSequencial=40002"));
            Assert.Equal("83660000001234501232025032000000000000040002", codigo["CodigoBarras"]);
            Assert.Equal("836600000019234501232024503200000001000000400028", codigo["LinhaDigitavel"]);
        }

        [Fact]
        public async Task Declaracao_de_quitacao_de_debitos()
        {
            // The expected year is computed from today's date, so this assertion does not depend
            // on the seeded invoice dates.
            Assert.Equal(DateTime.Today.Year - 1, (int)(await _api.Dados(U + "RecuperarUltimoAnoAdimplencia")));
            var ano2025 = new { CodigoUc = 4001, CodigoConsumidor = 4000, Ano = 2025 };
            // 2025 still has the open invoice 40002, so both validation and emission are expected
            // to be refused for that year.
            Assert.False(await _api.Ok(U + "ValidaImpressaoDeclaracaoQuitacaoDebitos", ano2025));
            Assert.False(await _api.Ok(U + "EmissaoDocumentos", ano2025));
            // For 2024 the only invoice is the paid 40001, so the issued declaration lists exactly
            // that one.
            var declaracao = (await _api.Post(U + "EmissaoDocumentos", new { CodigoUc = 4001, CodigoConsumidor = 4000, Ano = 2024 }))["Data"];
            Assert.Equal(40001, (int)declaracao["Faturas"].Single()["Codigo"]);
            await _api.Post(U + "AtualizarAtendimentoDeclaracaoQuitacaoDebitos", new { Codigo = (int)declaracao["Codigo"], CodigoAtendimento = 77 });
            Assert.Equal(77, _api.Ler(db => db.CrmDeclaracaoQuitacao.Find((int)declaracao["Codigo"]).CodigoAtendimento));
        }

        [Fact]
        public async Task Simulacao_de_faturamento()
        {
            var simulacao = (await _api.Post("api/SimulacaoFaturamentoTmp/SimulacaoFaturamento", new { CodigoUc = 4001, ConsumoKwh = 100 }))["Data"];
            // ValorEnergia 50 is 100 kWh times the seeded 0.5 tariff, and ValorTotal 75 is the sum
            // of the other four values: 50 + 2 + 13 + 10.
            Assert.Equal(new[] { 50m, 2m, 13m, 10m, 75m }, new[] { "ValorEnergia", "ValorBandeira", "ValorImpostos", "ValorIluminacaoPublica", "ValorTotal" }.Select(v => (decimal)simulacao[v]));
            await _api.Post(U + "AtualizarAtendimentoTarifasFaturaFaturamentoCobranca", new { Codigo = (int)simulacao["Codigo"], CodigoAtendimento = 78 });
            Assert.Equal(78, _api.Ler(db => db.SimulacaoFaturamentoTmp.Find((int)simulacao["Codigo"]).CodigoAtendimento));
        }
    }
}
