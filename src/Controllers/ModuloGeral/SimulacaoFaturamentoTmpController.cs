/*
 * Runs a billing simulation for an authenticated caller. The posted SimulacaoFaturamentoDTO goes
 * to IAplicSimulacaoFaturamentoTmp, and whatever it returns is sent back as success data; any
 * exception is converted through uTratar into an error response.
 */
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{
    [Authorize]
    [Route("api/SimulacaoFaturamentoTmp")]
    public class SimulacaoFaturamentoTmpController : ControllerSeldavioBase
    {
        private readonly IAplicSimulacaoFaturamentoTmp _aplicSimulacaoFaturamentoTmp;

        public SimulacaoFaturamentoTmpController(IAplicSimulacaoFaturamentoTmp aplicSimulacaoFaturamentoTmp)
        {
            _aplicSimulacaoFaturamentoTmp = aplicSimulacaoFaturamentoTmp;
        }

        [HttpPost("SimulacaoFaturamento")]
        public IActionResult SimulacaoFaturamento([FromBody] SimulacaoFaturamentoDTO dto)
        {
            try
            {
                // The DTO is not checked before the call, so an empty body reaches the application
                // layer as null.
                var retorno = _aplicSimulacaoFaturamentoTmp.SimulacaoFaturamento(dto);
                return RetSucesso(data: retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
