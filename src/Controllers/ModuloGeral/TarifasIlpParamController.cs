/*
 * Returns public-lighting message and service data for a region to authenticated callers. Both GET
 * actions read codigoRegiao from the query string and pass it unchanged to IAplicTarifasIlpParam.
 * Each wraps the result with RetSucesso, or returns the exception through uTratar and RetErro.
 */
using Aplicacao.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{
    [Authorize]
    [Route("api/TarifasIlpParam")]
    public class TarifasIlpParamController : ControllerSeldavioBase
    {
        private readonly IAplicTarifasIlpParam _aplicTarifasIlpParam;

        public TarifasIlpParamController(IAplicTarifasIlpParam aplicTarifasIlpParam)
        {
            _aplicTarifasIlpParam = aplicTarifasIlpParam;
        }

        /// <summary>
        /// If codigoRegiao is missing or not a number, binding leaves it at 0, and the action still
        /// calls the application layer with 0.
        /// </summary>
        [HttpGet("RecuperarDadosMsgIluminacaoPublica")]
        public IActionResult RecuperarDadosMsgIluminacaoPublica([FromQuery] int codigoRegiao)
        {
            try
            {
                var retorno = _aplicTarifasIlpParam.RecuperarDadosMsgIluminacaoPublica(codigoRegiao);
                return RetSucesso(data: retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        [HttpGet("RecuperarGerarServicoIluminacaoPublica")]
        public IActionResult RecuperarGerarServicoIluminacaoPublica([FromQuery] int codigoRegiao)
        {
            try
            {
                var retorno =_aplicTarifasIlpParam.RecuperarGerarServicoIluminacaoPublica(codigoRegiao);
                return RetSucesso(data: retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
