/*
 * Provides one authenticated GET that returns consumption history. It passes three request values
 * unchanged to IAplicHistoricoDeConsumo and wraps the result, or any exception, in the base
 * response helpers.
 */
using System;
using Aplicacao.AppConsumidor.HistoricosDeConsumos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.AppConsumidor
{
    [Authorize]
    [Route("api/HistoricoConsumo")]
    public class HistoricoConsumoController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicHistoricoDeConsumo _aplicHistoricoDeConsumo;
        public HistoricoConsumoController(IConfiguration configuracao, IAplicHistoricoDeConsumo aplicHistoricoDeConsumo)
        {
            _configuracao = configuracao;
            _aplicHistoricoDeConsumo = aplicHistoricoDeConsumo;
        }

        /// <summary>
        /// Only qtdAnos carries [FromQuery], while codigoUc and codigoConsumidor rely on default
        /// binding. Because they are non-nullable numbers, an omitted value reaches the service as
        /// 0; for example, ?qtdAnos=2&amp;codigoUc=10 passes codigoConsumidor 0.
        /// </summary>
        [HttpGet("GetHistoricoDeConsumo")]
        public IActionResult GetHistoricoDeConsumo([FromQuery] int qtdAnos, long codigoUc, int codigoConsumidor)
        {
            try
            {
                var historico = _aplicHistoricoDeConsumo.RecuperarHistoricoDeConsumo(qtdAnos, codigoUc, codigoConsumidor);
                
                return RetSucesso("", historico);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
