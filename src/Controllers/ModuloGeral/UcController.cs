/*
 * Exposes the IAplicUc application service over authenticated HTTP endpoints under api/Uc. Each
 * action passes its bound input to one _aplicUc method and wraps the result in RetSucesso with an
 * empty message; void service methods produce a null payload. Every action catches its own
 * exceptions and answers with RetErro. Most pass the uTratar() text, while RecuperarAvUc and
 * SalvarAvUc pass the exception object. The controller keeps no state besides the service
 * reference, so actions are independent and can be called in any order. VAtendimentoUc is the only
 * action that reshapes its input before forwarding it.
 */
using System;
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Linq;

namespace Api.Controllers.ModuloGeral
{
    [Authorize]
    [Route("api/Uc")]
    public class UcController : ControllerSeldavioBase
    {
        /// <summary>
        /// The only dependency. It is set once by the constructor through dependency injection and
        /// is only read afterwards.
        /// </summary>
        private readonly IAplicUc _aplicUc;
        public UcController(IAplicUc aplicUc)
        {
            _aplicUc = aplicUc;
        }

        [HttpPost("EmissaoDocumentos")]
        public IActionResult EmissaoDocumentos([FromBody] EmissaoDocumentosDTO dto)
        {
            try
            {
                var resposta = _aplicUc.EmissaoDocumentos(dto);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpGet("RecuperarUltimoAnoAdimplencia")]
        public IActionResult RecuperarUltimoAnoAdimplencia()
        {
            try
            {
                var resposta = _aplicUc.RecuperarUltimoAnoAdimplencia();
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// The service method returns nothing, so success here just means it did not throw. Any
        /// rejection reaches the client as RetErro with the treated message.
        /// </summary>
        [HttpPost("ValidaImpressaoDeclaracaoQuitacaoDebitos")]
        public IActionResult ValidaImpressaoDeclaracaoQuitacaoDebitos([FromBody] ValidaImpressaoDeclaracaoQuitacaoDebitosDTO dto)
        {
            try
            {
                _aplicUc.ValidaImpressaoDeclaracaoQuitacaoDebitos(dto);
                return RetSucesso("", null);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// Because a bare long is bound with [FromBody], the request body must be a plain JSON
        /// number such as 12345, not an object like {"codigoUc":12345}.
        /// </summary>
        [HttpPost("RecuperarDadosInfoConsumoHistorico")]
        public IActionResult RecuperarDadosInfoConsumoHistorico([FromBody] long codigoUc)
        {
            try
            {
                var resposta = _aplicUc.RecuperarDadosInfoConsumoHistorico(codigoUc);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpPost("InsereSolicitacaoCrmSolicitacoes")]
        public IActionResult InsereSolicitacaoCrmSolicitacoes([FromBody] InsereSolicitacaoCrmSolicitacoesDTO dto)
        {
            try
            {
                var resposta = _aplicUc.InsereSolicitacaoCrmSolicitacoes(dto);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

         /// <summary>
         /// Like the other update actions, the service call returns nothing and the client receives
         /// a null payload on success.
         /// </summary>
         [HttpPost("AtualizarAtendimentoCrmSolicitacoes")]
        public IActionResult AtualizarAtendimentoCrmSolicitacoes([FromBody] AtualizarAtendimentoCrmSolicitacoesDTO dto)
        {
            try
            {
                _aplicUc.AtualizarAtendimentoCrmSolicitacoes(dto);
                return RetSucesso("", null);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpPost("AtualizaTipoAtendWeb")]
        public IActionResult AtualizaTipoAtendWeb([FromBody] AtualizaTipoAtendWebDTO dto)
        {
            try
            {
                _aplicUc.AtualizaTipoAtendWeb(dto);
                return RetSucesso("", null);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// The route name says Recuperar but the service method is RecuperaDetalhesFatura, so
        /// search for both spellings when tracing this path.
        /// </summary>
        [HttpGet("RecuperarDetalhesFatura")]
        public IActionResult RecuperarDetalhesFatura([FromQuery] int codigoFatura)
        {
            try
            {
                var resposta = _aplicUc.RecuperaDetalhesFatura(codigoFatura);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// A complex DTO is bound with [FromQuery], so its properties are filled from query-string
        /// keys with matching names, e.g. ?Campo=valor, rather than from a body.
        /// </summary>
        [HttpGet("RecuperarDesligamentosProgramados")]
        public IActionResult RecuperarDesligamentosProgramados([FromQuery] RecuperarDesligamentosProgramadosDTO dto)
        {
            try
            {
                var resposta = _aplicUc.RecuperarDesligamentosProgramados(dto);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// The body is a JSON array of UC codes, e.g. [101, 102]. Errors go through the RetErro(e)
        /// overload, which receives the exception itself instead of the uTratar() text.
        /// </summary>
        [HttpPost("RecuperarAvUc")]
        public IActionResult RecuperarAvUc([FromBody] List<long> listaCodigoUc)
        {
            try
            {
                var resposta = _aplicUc.RecuperarAvUc(listaCodigoUc);

                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e);
            }
        }

        /// <summary>
        /// Same error path as RecuperarAvUc: the exception object is handed to RetErro unchanged.
        /// </summary>
        [HttpPost("SalvarAvUc")]
        public IActionResult SalvarAvUc([FromBody] AvUcDTO dto)
        {
            try
            {
                var resposta = _aplicUc.SalvarAvUc(dto);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e);
            }
        }
        
        /// <summary>
        /// Only codigoUc has [FromQuery], but simple-typed parameters on a GET are still read from
        /// the query string, so a call looks like ?codigoUc=10&amp;codigoConsumidor=5.
        /// </summary>
        [HttpGet("RecuperarUltimaFaturaPagaUc")]
        public IActionResult RecuperarUltimaFaturaPagaUc([FromQuery] long codigoUc, int codigoConsumidor)
        {
            try
            {
                var resposta = _aplicUc.RecuperarUltimaFaturaPagaUc(codigoUc, codigoConsumidor);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// ano is nullable. If it is left out of the query, null is passed to the service
        /// unchanged, and how that case is handled is decided there.
        /// </summary>
        [HttpGet("RecuperarFaturasPorAno")]
        public IActionResult RecuperarFaturasPorAno([FromQuery] long codigoUc, int codigoConsumidor, int? ano)
        {
            try
            {
                var resposta = _aplicUc.RecuperarFaturasPorAno(codigoUc, codigoConsumidor, ano);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpGet("RecuperarAnosComFatura")]
        public IActionResult RecuperarAnosComFatura([FromQuery] long codigoUc)
        {
            try
            {
                var resposta = _aplicUc.RecuperarAnosComFatura(codigoUc);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpGet("RecuperarAnosComImposto")]
        public IActionResult RecuperarAnosComImposto([FromQuery] long codigoUc)
        {
            try
            {
                var resposta = _aplicUc.RecuperarAnosComImposto(codigoUc);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

 
        /// <summary>
        /// HttpPost with an empty template plus a separate Route produces the path
        /// api/Uc/InserirDocsServicos. Success returns an empty string as payload, not null.
        /// </summary>
        [HttpPost()]
        [Route("InserirDocsServicos")]
        public IActionResult InserirDocsServicos([FromBody] InserirDocsDTO dto)
        {
            try
            {
                _aplicUc.InserirDocsServicos(dto);
                return RetSucesso("", "");
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// codigoSequencial has no binding attribute and is taken from the query string, e.g.
        /// ?codigoSequencial=42.
        /// </summary>
        [HttpGet("GerarCodigoDeBarra")]
        public IActionResult GerarCodigoDeBarra(int codigoSequencial)
        {
            try
            {
                var resposta = _aplicUc.GerarCodigoDeBarra(codigoSequencial);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpGet("RecuperarOutraFatura")]
        public IActionResult RecuperarOutraFatura(int codigoSequencial)
        {
            try
            {
                var resposta = _aplicUc.RecuperarOutraFatura(codigoSequencial);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// Another update that returns nothing. Success yields RetSucesso with a null payload.
        /// </summary>
        [HttpPost("AtualizarAtendimentoDeclaracaoQuitacaoDebitos")]
        public IActionResult AtualizarAtendimentoDeclaracaoQuitacaoDebitos([FromBody] AtualizarAtendimentoQuitacaoDebitosDTO dto)
        {
            try
            {
                _aplicUc.AtualizarAtendimentoDeclaracaoQuitacaoDebitos(dto);
                return RetSucesso("", null);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// All three keys come from the query string. The service's answer is returned as is,
        /// whatever shape it has.
        /// </summary>
        [HttpGet("VerificarRestricao2ViaFatura")]
        public IActionResult VerificarRestricao2ViaFatura([FromQuery] long codigoUc, int codigoConsumidor, int codigoFatura)
        {
            try
            {
                var resposta = _aplicUc.VerificarRestricao2ViaFatura(codigoUc, codigoConsumidor, codigoFatura);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpPost("AtualizarAtendimentoCrm2Via")]
        public IActionResult AtualizarAtendimentoCrm2Via([FromBody] AtualizarAtendimentoCrm2ViaDTO dto)
        {
            try
            {
                _aplicUc.AtualizarAtendimentoCrm2Via(dto);
                return RetSucesso("", null);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// The action name differs from its route. Clients must call
        /// AtualizarAtendimentoTarifasFaturaFaturamentoCobranca, because attribute routing ignores
        /// the method name.
        /// </summary>
        [HttpPost]
        [Route("AtualizarAtendimentoTarifasFaturaFaturamentoCobranca")]
        public IActionResult AtualizarAtendimentoSimulacaoFaturamento([FromBody] AtualizarAtendimentoTarifasFaturaFaturamentoCobrancaDTO dto)
        {
            try
            {
                _aplicUc.AtualizarAtendimentoTarifasFaturaFaturamentoCobranca(dto);
                return RetSucesso("", null);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpGet("BuscaAvisosComFaturasAbertas")]
        public IActionResult BuscaAvisosComFaturasAbertas([FromQuery] int codigoConsumidor)
        {
            try
            {
                var resposta = _aplicUc.BuscaAvisosComFaturasAbertas(codigoConsumidor);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// This is a POST, unlike RecuperarDesligamentosProgramados, so the address filter travels
        /// in the JSON body.
        /// </summary>
        [HttpPost]
        [Route("RecuperarDesligamentosProgramadosPorEndereco")]
        public IActionResult RecuperarDesligamentosProgramadosPorEndereco([FromBody] DesligamentosProgramadosPorEnderecoDTO dto)
        {
            try
            {
                var resposta = _aplicUc.RecuperarDesligamentosProgramadosPorEndereco(dto);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// If inscricaoConsumidor is missing from the query, null is forwarded to the service.
        /// </summary>
        [HttpGet("BuscaAtendimentosComAnexos")]
        public IActionResult BuscaAtendimentosComAnexos([FromQuery] string inscricaoConsumidor)
        {
            try
            {
                var resposta = _aplicUc.BuscaAtendimentosComAnexos(inscricaoConsumidor);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpPost]
        [Route("AtualizarAtendimentoAlteracaoCadastral")]
        public IActionResult AtualizarAtendimentoAlteracaoCadastral([FromBody] AtualizarAtendimentoAlteracaoCadastralDTO dto)
        {
            try
            {
                _aplicUc.AtualizarAtendimentoAlteracaoCadastral(dto);
                return RetSucesso("", null);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// Unlike the other actions, the input is reshaped here: the int list becomes one
        /// comma-separated string before the service sees it.
        /// </summary>
        [HttpPost]
        [Route("VAtendimentoUc")]
        public IActionResult VAtendimentoUc([FromBody] List<int> codigosUc)
        {
            try
            {
                // string.Join turns [10, 20, 30] into "10,20,30" and an empty list into "". A null
                // body makes Join throw ArgumentNullException, which the catch returns as RetErro.
                string codigos = string.Join(",", codigosUc);
                var resposta = _aplicUc.VAtendimentoUc(codigos);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }
    }
}
