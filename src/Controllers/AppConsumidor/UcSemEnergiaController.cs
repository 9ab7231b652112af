/*
 * Answers whether a consumer unit is without power by passing the query's codigoUc to
 * IAplicUcSemEnergia and returning the verdict through the base success helper.
 */
using System;
using Aplicacao.AppConsumidor.UcsMobiles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.AppConsumidor
{
    [Authorize]
    [Route("api/UcSemEnergia")]
    public class UcSemEnergiaController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicUcSemEnergia _aplicUcSemEnergia;
        public UcSemEnergiaController(IConfiguration configuracao, IAplicUcSemEnergia aplicUcSemEnergia)
        {
            _configuracao = configuracao;
            _aplicUcSemEnergia = aplicUcSemEnergia;
        }

        [HttpGet("GetVerificarSeUcEstaSemEnergia")]
        public IActionResult GetVerificarSeUcEstaSemEnergia([FromQuery] long codigoUc)
        {
            try
            {
                // Whatever VerificarSeUCJaEstaSemEnergia returns is sent back directly with no
                // interpretation here, and service exceptions are turned into an error response
                // below.
                var ucSemEnergia = _aplicUcSemEnergia.VerificarSeUCJaEstaSemEnergia(codigoUc);

                return RetSucesso("", ucSemEnergia);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
