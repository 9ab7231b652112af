/*
 * Lists notifications for one consumer unit through a single authenticated GET. It hands the
 * query's codigoUc to IAplicNotificacao and returns the result unchanged inside the success
 * wrapper.
 */
using System;
using Aplicacao.AppConsumidor.Notificacoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.AppConsumidor
{
    [Authorize]
    [Route("api/Notificacao")]
    public class NotificacaoController : ControllerSeldavioBase
    {
        private readonly IAplicNotificacao _aplicNotificacao;
        private readonly IConfiguration _configuracao;
        public NotificacaoController(IConfiguration configuracao, IAplicNotificacao aplicNotificacao)
        {
            _aplicNotificacao = aplicNotificacao;
            _configuracao = configuracao;
        }

        [HttpGet("RecuperaNotificacoes")]
        public IActionResult RecuperaNotificacoes([FromQuery] long codigoUc)
        {
            try
            {
                // The service result is returned as is, and any exception it throws becomes a
                // RetErro response after uTratar processes it, so the error does not escape the
                // action.
                var retorno = _aplicNotificacao.RecuperaNotificacoes(codigoUc);
                
                return RetSucesso("", retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
