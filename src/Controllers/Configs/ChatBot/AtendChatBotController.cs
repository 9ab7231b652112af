/*
 * Exposes the chatbot service's HTTP endpoints under api/AtendChatBot, each a thin pass-through to
 * IAplicAtendChatBot. Every action has the same shape. It binds the request parameters and calls
 * the matching application method. It then wraps the result with RetSucesso and an empty message,
 * or, if anything throws, passes the exception through ExtensaoException.uTratar to RetErro. The
 * controller keeps no state between calls beyond its injected dependencies, so the actions have no
 * required call order among themselves.
 */
using Aplicacao.ChatBot;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.Configs.ChatBot
{
    /// <summary>
    /// Class-level [Authorize] applies to every action below, and none of them opts out, so each
    /// route requires an authorized request.
    /// </summary>
    [Authorize]
    [Route("api/AtendChatBot")]
    public class AtendChatBotController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        /// <summary>
        /// This is the only collaborator the actions use. Every lookup and write is delegated to
        /// it, and the controller adds only parameter binding and the success or error wrapping.
        /// </summary>
        private readonly IAplicAtendChatBot _aplicAtendChatBot;

        public AtendChatBotController(IConfiguration configuracao, 
            IAplicAtendChatBot aplicAtendChatBot)
        {
            _configuracao = configuracao;
            _aplicAtendChatBot = aplicAtendChatBot;
        }

        [HttpGet("RecuperarDadosUc")]
        public IActionResult RecuperarDadosUc([FromQuery]long codigoUc)
        {
            // The try/catch covers only the delegation. Any failure from the application layer
            // becomes an error response through RetErro instead of escaping to the framework's
            // unhandled-exception handling.
            try
            {
                var ret = _aplicAtendChatBot.RecuperarDadosUc(codigoUc);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        /// <summary>
        /// [FromQuery] marks only codigoUc. codigoConsumidor has no attribute and is bound from
        /// MVC's default sources, which for this GET means the query string or route values. An
        /// absent value leaves it at 0.
        /// </summary>
        [HttpGet("RecuperarDadosDebitos")]
        public IActionResult RecuperarDadosDebitos([FromQuery] long codigoUc, int codigoConsumidor)
        {
            try
            {
                var ret = _aplicAtendChatBot.RecuperarDadosDebitos(codigoUc, codigoConsumidor);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpGet("RecuperaDadosInformarAutoLeitura")]
        public IActionResult RecuperaDadosInformarAutoLeitura([FromQuery] long codigoUc)
        {
            try
            {
                var ret = _aplicAtendChatBot.RecuperaDadosInformarAutoLeitura(codigoUc);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpGet("RecuperarDadosParaReligacao")]
        public IActionResult RecuperarDadosParaReligacao([FromQuery]long codigoUc)
        {
            try
            {
                var ret = _aplicAtendChatBot.RecuperarDadosParaReligacao(codigoUc);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        /// <summary>
        /// This is a POST whose JSON body binds to the DTO, which is passed whole to the
        /// application layer. The application's result goes back as the success payload.
        /// </summary>
        [HttpPost]
        [Route("GeraProtocoloInsereAtendChatBot")]
        public IActionResult GeraProtocoloInsereAtendChatBot([FromBody] Dominio.ChatBot.GeraProtocoloInsereAtendChatBotDTO dto)
        {
            try
            {
                var ret = _aplicAtendChatBot.GeraProtocoloInsereAtendChatBot(dto);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpPost]
        [Route("VincularChatBotAtendWeb")]
        public IActionResult VincularChatBotAtendWeb([FromBody] Dominio.ChatBot.VincularChatBotAtendWebDTO dto)
        {
            try
            {
                // Only the two codes are taken from the body and passed on. If the body binds to
                // null, reading dto throws inside the try and the request ends in RetErro.
                _aplicAtendChatBot.VincularChatBotAtendWeb(dto.CodigoAtendChatBot, dto.CodigoAtendimento);
                // No payload is returned, only the empty success message, so success is signalled
                // by the call not throwing.
                return RetSucesso("");
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpPost]
        [Route("GerarReligacaoChatBot")]
        public IActionResult GerarReligacaoChatBot([FromBody] Dominio.ChatBot.GerarReligacaoChatBotDTO dto)
        {
            try
            {
                var ret = _aplicAtendChatBot.GerarReligacaoChatBot(dto);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpPost]
        [Route("RecuperarLinkPagtoFlexpag")]
        public IActionResult RecuperarLinkPagtoFlexpag([FromBody] Dominio.ChatBot.RecuperarLinkPagtoFlexpagChatBotDTO dto)
        {
            try
            {
                // Only CodigoUc is read from the body DTO, although the route is a POST.
                var ret = _aplicAtendChatBot.RecuperarLinkPagtoFlexpag(dto.CodigoUc);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpGet]
        [Route("RecuperarDadosTotalDebitos")]
        public IActionResult RecuperarDadosTotalDebitos([FromQuery] long codigoUc, int codigoConsumidor)
        {
            try
            {
                var ret = _aplicAtendChatBot.RecuperarDadosTotalDebitos(codigoUc, codigoConsumidor);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpGet]
        [Route("RecuperarDadosPix")]
        public IActionResult RecuperarDadosPix([FromQuery]int codigoFatura)
        {
            try
            {
                var ret = _aplicAtendChatBot.RecuperarDadosPix(codigoFatura);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [HttpGet]
        [Route("RecuperarUltimaFaturaUc")]
        public IActionResult RecuperarUltimaFaturaUc([FromQuery] long codigoUc, int codigoConsumidor)
        {
            try
            {
                var ret = _aplicAtendChatBot.RecuperarUltimaFaturaUc(codigoUc, codigoConsumidor);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        /// <summary>
        /// The route template is given inline in [HttpGet], which behaves the same as the separate
        /// [Route] attribute used by other actions.
        /// </summary>
        [HttpGet("RecuperarDadosCorte")]
        public IActionResult RecuperarDadosCorte([FromQuery] long codigoUc, int codigoConsumidor)
        {
            try
            {
                var ret = _aplicAtendChatBot.RecuperarDadosCorte(codigoUc, codigoConsumidor);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }
    }
}
