using System;
using System.Linq;
using System.Threading.Tasks;
using Dominio.Enums;
using Dominio.ModuloGeral;
using Xunit;

namespace Tests
{
    [Collection("Api")]
    public class FaturasTests
    {
        private readonly ApiFabrica _api;

        public FaturasTests(ApiFabrica api)
        {
            _api = api;
            if (_api.Ler(db => db.Uc.Find(4001L)) != null) return;
            _api.Gravar(new Uc { Codigo = 4001, CodigoConsumidor = 4000, Classe = ClasseConsumo.Rural, CodigoRegiao = 1 }, new Tarifa { Classe = ClasseConsumo.Rural, ValorKwh = 0.5m, AliquotaImpostos = 0.2m },
                new Fatura { Codigo = 40001, CodigoUc = 4001, CodigoConsumidor = 4000, MesReferencia = new DateTime(2024, 11, 1), DataVencimento = new DateTime(2024, 11, 20), DataPagamento = new DateTime(2024, 11, 19), Valor = 90m },
                new Fatura { Codigo = 40002, CodigoUc = 4001, CodigoConsumidor = 4000, MesReferencia = new DateTime(2025, 3, 1), DataVencimento = new DateTime(2025, 3, 20), Valor = 123.45m, ValorImpostos = 5m,
                    Itens = new() { new FaturaItem { Descricao = "Energia", Valor = 118.45m }, new FaturaItem { Descricao = "ICMS", Valor = 5m } } },
                new Fatura { Codigo = 40003, CodigoUc = 4001, CodigoConsumidor = 4000, MesReferencia = new DateTime(2025, 5, 1), DataVencimento = new DateTime(2025, 5, 20), DataPagamento = new DateTime(2025, 5, 2), Valor = 80m, ValorImpostos = 4m });
        }

        private async Task<int[]> Codigos(string url) => (await _api.Get(url))["Data"].Select(f => (int)f["Codigo"]).ToArray();

        [Fact]
        public async Task Faturas_da_uc()
        {
            Assert.Equal(new[] { 40002, 40003 }, await Codigos("api/Uc/RecuperarFaturasPorAno?codigoUc=4001&codigoConsumidor=4000"));
            Assert.Equal(new[] { 40001 }, await Codigos("api/Uc/RecuperarFaturasPorAno?codigoUc=4001&codigoConsumidor=4000&ano=2024"));
            Assert.Equal(new[] { 2025, 2024 }, (await _api.Get("api/Uc/RecuperarAnosComFatura?codigoUc=4001"))["Data"].Select(a => (int)a));
            Assert.Equal(new[] { 2025 }, (await _api.Get("api/Uc/RecuperarAnosComImposto?codigoUc=4001"))["Data"].Select(a => (int)a));
            Assert.Equal(new[] { "Energia", "ICMS" }, (await _api.Get("api/Uc/RecuperarDetalhesFatura?codigoFatura=40002"))["Data"]["Itens"].Select(i => (string)i["Descricao"]).OrderBy(d => d));
            Assert.Equal(40003, (int)(await _api.Get("api/Uc/RecuperarUltimaFaturaPagaUc?codigoUc=4001&codigoConsumidor=4000"))["Data"]["Codigo"]);
            Assert.Equal(90m, (decimal)(await _api.Get("api/Uc/RecuperarOutraFatura?codigoSequencial=40001"))["Data"]["Valor"]);
            var aviso = (await _api.Get("api/Uc/BuscaAvisosComFaturasAbertas?codigoConsumidor=4000"))["Data"].Single();
            Assert.Equal((4001, 1, 123.45m), ((int)aviso["CodigoUc"], (int)aviso["Quantidade"], (decimal)aviso["Valor"]));
            Assert.False((bool)(await _api.Get("api/Uc/VerificarRestricao2ViaFatura?codigoUc=4001&codigoConsumidor=4000&codigoFatura=40002"))["Data"]);
            Assert.True((bool)(await _api.Get("api/Uc/VerificarRestricao2ViaFatura?codigoUc=4001&codigoConsumidor=4000&codigoFatura=40003"))["Data"]);
            Assert.True((bool)(await _api.Get("api/Uc/VerificarRestricao2ViaFatura?codigoUc=9&codigoConsumidor=4000&codigoFatura=40002"))["Data"]);
        }

        [Fact]
        public async Task Codigo_de_barras_de_arrecadacao()
        {
            var codigo = (await _api.Get("api/Uc/GerarCodigoDeBarra?codigoSequencial=40002"))["Data"];
            Assert.Equal("83660000001234501232025032000000000000040002", codigo["CodigoBarras"]);
            Assert.Equal("836600000019234501232024503200000001000000400028", codigo["LinhaDigitavel"]);
        }

        [Fact]
        public async Task Declaracao_de_quitacao_de_debitos()
        {
            Assert.Equal(DateTime.Today.Year - 1, (int)(await _api.Get("api/Uc/RecuperarUltimoAnoAdimplencia"))["Data"]);
            var ano2025 = new { CodigoUc = 4001, CodigoConsumidor = 4000, Ano = 2025 };
            Assert.False((bool)(await _api.Post("api/Uc/ValidaImpressaoDeclaracaoQuitacaoDebitos", ano2025))["Sucesso"]);
            Assert.False((bool)(await _api.Post("api/Uc/EmissaoDocumentos", ano2025))["Sucesso"]);
            var declaracao = (await _api.Post("api/Uc/EmissaoDocumentos", new { CodigoUc = 4001, CodigoConsumidor = 4000, Ano = 2024 }))["Data"];
            Assert.Equal(40001, (int)declaracao["Faturas"].Single()["Codigo"]);
            await _api.Post("api/Uc/AtualizarAtendimentoDeclaracaoQuitacaoDebitos", new { Codigo = (int)declaracao["Codigo"], CodigoAtendimento = 77 });
            Assert.Equal(77, _api.Ler(db => db.CrmDeclaracaoQuitacao.Find((int)declaracao["Codigo"]).CodigoAtendimento));
        }

        [Fact]
        public async Task Simulacao_de_faturamento()
        {
            var simulacao = (await _api.Post("api/SimulacaoFaturamentoTmp/SimulacaoFaturamento", new { CodigoUc = 4001, ConsumoKwh = 100 }))["Data"];
            Assert.Equal(new[] { 50m, 2m, 13m, 10m, 75m }, new[] { "ValorEnergia", "ValorBandeira", "ValorImpostos", "ValorIluminacaoPublica", "ValorTotal" }.Select(v => (decimal)simulacao[v]));
            await _api.Post("api/Uc/AtualizarAtendimentoTarifasFaturaFaturamentoCobranca", new { Codigo = (int)simulacao["Codigo"], CodigoAtendimento = 78 });
            Assert.Equal(78, _api.Ler(db => db.SimulacaoFaturamentoTmp.Find((int)simulacao["Codigo"]).CodigoAtendimento));
        }
    }
}
