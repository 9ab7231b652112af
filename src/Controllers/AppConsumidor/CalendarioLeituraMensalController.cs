/*
 * Serves GET api/CalendarioLeitura/GetCalendarioLeituraPorUc to authenticated callers. It forwards
 * a unit code from the query string to the reading-calendar service and returns the result through
 * the base controller's success or error helpers.
 */
using System;
using Aplicacao.AppConsumidor.CalendarioLeiturasMensais;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.AppConsumidor
{
    [Authorize]
    [Route("api/CalendarioLeitura")]
    public class CalendarioLeituraMensalController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicCalendarioLeituraMensal _aplicCalendarioLeituraMensal;
        public CalendarioLeituraMensalController(IConfiguration configuracao, IAplicCalendarioLeituraMensal aplicCalendarioLeitura)
        {
            _configuracao = configuracao;
            _aplicCalendarioLeituraMensal = aplicCalendarioLeitura;
        }

        /// <summary>
        /// codigoUc is a non-nullable long read from the query, so a request that omits it reaches
        /// the service as 0 instead of being rejected here.
        /// </summary>
        [HttpGet("GetCalendarioLeituraPorUc")]
        public IActionResult GetCalendarioLeituraPorUc([FromQuery] long codigoUc)
        {
            try
            {
                // The code is passed unchanged to RecuperarTodosPorCalendario, and its result
                // becomes the response data.
                var calendarioLeitura = _aplicCalendarioLeituraMensal.RecuperarTodosPorCalendario(codigoUc);
                
                return RetSucesso("", calendarioLeitura);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
