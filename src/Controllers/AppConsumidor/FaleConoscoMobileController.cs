/*
 * Returns the data the contact screen needs for one unit, taking the unit code from the URL path
 * and delegating the lookup to the general IAplicUc service.
 */
using System;
using Aplicacao.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.AppConsumidor
{
    [Authorize]
    [Route("api/FaleConoscoMobile")]
    public class FaleConoscoMobileController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicUc _aplicUc;

        public FaleConoscoMobileController(IConfiguration configuracao, IAplicUc aplicUc)
        {
            _configuracao = configuracao;
            _aplicUc = aplicUc;
        }

        /// <summary>
        /// The code is part of the path, so a request without it does not match this route at all.
        /// </summary>
        [HttpGet("BuscarDadosUcFaleConosco/{codigoUc}")]
        public IActionResult BuscarDadosUcFaleConosco([FromRoute] long codigoUc)
        {
            try
            {
                var uc = _aplicUc.BuscarDadosUcFaleConosco(codigoUc);

                return RetSucesso("", uc);
            }
            catch (Exception ex)
            {
                // Unlike the sibling controllers, this RetErro call receives an explicit null
                // second argument alongside the handled message.
                return RetErro(ex.uTratar(), null);
            }
        }
    }
}
