/*
 * Serves distributed generation data for consumer units: balance for one unit or for a posted list
 * of linked units, plus two history views keyed by unit code. Each action forwards its input to
 * IAplicUcMicrogeracao and wraps the result with RetSucesso. Unlike the other controllers,
 * failures pass ex.Message directly to RetErro without the uTratar step, so callers receive the
 * exception's own message text.
 */
using System;
using System.Collections.Generic;
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;

namespace Api.Controllers.Configs.Atendimentos
{
    [Authorize]
    [Route("api/UcMicrogeracao")]
    public class UcMicrogeracaoController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicUcMicrogeracao _aplicUcMicrogeracao;

        public UcMicrogeracaoController(IConfiguration configuracao, IAplicUcMicrogeracao aplicUcMicrogeracao)
        {
            _configuracao = configuracao;
            _aplicUcMicrogeracao = aplicUcMicrogeracao;
        }

        /// <summary>
        /// Only codigoUc is marked [FromQuery], while ucVinculada is a string under default
        /// binding, so when it is absent it reaches BuscaDadosSaldoGd as null.
        /// </summary>
        [HttpGet("RecuperarDadosGD")]
        public IActionResult RecuperarDadosGD([FromQuery] long codigoUc, string ucVinculada)
        {
            try
            {
                var listaDadosGd = _aplicUcMicrogeracao.BuscaDadosSaldoGd(codigoUc, ucVinculada);

                return RetSucesso("", listaDadosGd);
            }
            catch (Exception ex)
            {
                return RetErro(ex.Message);
            }
        }

        /// <summary>
        /// This action uses POST even though it only reads, because the list of linked units
        /// travels in the request body rather than the query string.
        /// </summary>
        [HttpPost("RecuperarDadosGDVinculada")]
        public IActionResult RecuperarDadosGDVinculada([FromBody] List<UcMicrogeracaoVinc> dto)
        {
            try
            {
                var listaDadosGd = _aplicUcMicrogeracao.BuscaDadosSaldoGdVinculadas(dto);

                return RetSucesso("", listaDadosGd);
            }
            catch (Exception ex)
            {
                return RetErro(ex.Message);
            }
        }
        
        /// <summary>
        /// Both history endpoints take just the unit code; this one calls the generation history
        /// lookup, and the next one calls the combined generation and consumption lookup.
        /// </summary>
        [HttpGet("RecuperarHistoricoGd")]
        public IActionResult RecuperarHistoricoGd([FromQuery] long codigoUc)
        {
            try
            {
                var historicoGd = _aplicUcMicrogeracao.BuscaDadosHistoricoGeracao(codigoUc);
                
                return RetSucesso("", historicoGd);
            }
            catch (Exception ex)
            {
                return RetErro(ex.Message);
            }
        }
        
        /// <summary>
        /// The code is forwarded unchanged to BuscaDadosHistoricoGeracaoConsumo, and its result
        /// becomes the response data.
        /// </summary>
        [HttpGet("RecuperarHistoricoGdGeracaoConsumo")]
        public IActionResult RecuperarHistoricoGdGeracaoConsumo([FromQuery] long codigoUc)
        {
            try
            {
                var historicoGdGeracaoConsumo = _aplicUcMicrogeracao.BuscaDadosHistoricoGeracaoConsumo(codigoUc);
                
                return RetSucesso("", historicoGdGeracaoConsumo);
            }
            catch (Exception ex)
            {
                return RetErro(ex.Message);
            }
        }
    }
}
