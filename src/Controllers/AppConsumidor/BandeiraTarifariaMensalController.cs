/*
 * Exposes one authenticated GET endpoint, api/BandeiraTarifariaMensal/GetBandeiraTarifariaMes,
 * that asks the injected application service for the current month's tariff flag. The endpoint
 * wraps the outcome in the base controller's success or error response.
 */
using System;
using Aplicacao.AppConsumidor.BandeirasTarifariasMensais;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.AppConsumidor
{
    [Authorize]
    [Route("api/BandeiraTarifariaMensal")]
    public class BandeiraTarifariaMensalController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicBandeiraTarifariaMensal _aplicBandeiraTarifaria;

        public BandeiraTarifariaMensalController(IConfiguration configuracao, IAplicBandeiraTarifariaMensal aplicBandeiraTarifaria)
        {
            _configuracao = configuracao;
            _aplicBandeiraTarifaria = aplicBandeiraTarifaria;
        }
        
        [HttpGet("GetBandeiraTarifariaMes")]
        public IActionResult GetBandeiraTarifariaMes()
        {
            try
            {
                // No request data reaches the service, so any choice of month happens inside
                // RecuperarBandeiraTarifariaMesAtual.
                var bandeiraTarifaria = _aplicBandeiraTarifaria.RecuperarBandeiraTarifariaMesAtual();
                
                return RetSucesso("", bandeiraTarifaria);
            }
            catch (Exception ex)
            {
                // Any exception from the service is caught here and passed through uTratar before
                // RetErro, so callers get an error response instead of an unhandled failure.
                return RetErro(ex.uTratar());
            }
        }
    }
}
