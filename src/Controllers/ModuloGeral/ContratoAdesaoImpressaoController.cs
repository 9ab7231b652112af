/*
 * Exposes contract-printing operations over HTTP for authenticated callers. Each action is a thin
 * wrapper that forwards its input to the injected IAplicContratoAdesaoImpressao and turns the
 * outcome into a response. The GET action returns the application's list of pending contracts as
 * data, and the two POST actions return an empty success. Every action catches any exception and
 * passes it through uTratar to RetErro, so a failure reaches the client as an error response and
 * does not escape to the pipeline.
 */
using Aplicacao.ModuloGeral.Contratos;
using Dominio.ModuloGeral.Contratos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{
    [Authorize]
    [Route("api/ContratoAdesaoImpressao")]
    public class ContratoAdesaoImpressaoController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicContratoAdesaoImpressao _aplicContratoAdesaoImpressao;

        // Se for usar Aplic no construtor deve ser a Interface e assim deve estar registrado em Startup.
        // Se registrado somente o TIPO, dentro do construtor deve ser o mesmo TIPO.
        public ContratoAdesaoImpressaoController(IConfiguration configuracao, IAplicContratoAdesaoImpressao aplicContratoAdesaoImpressao)
        {
            _configuracao = configuracao;
            _aplicContratoAdesaoImpressao = aplicContratoAdesaoImpressao;
        }

        /// <summary>
        /// Both parameters are read from the query string. An absent value binds as 0 and is passed
        /// unchanged to the application layer.
        /// </summary>
        [HttpGet("GetContratosAdesao")]
        public IActionResult RecuperarContratosPendentesDeImpressaoCrm([FromQuery] long CodigoUc, int CodigoConsumidor)
        {
            try
            {
                var retorno = _aplicContratoAdesaoImpressao.RecuperarContratosPendentesDeImpressaoCrm(CodigoUc, CodigoConsumidor);
                return RetSucesso(data: retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        [HttpPost("ConfirmarImpressaoContratoAneel")]
        public IActionResult ConfirmarImpressaoContratoAneel([FromBody] ConfirmarImpressaoContratoAneelDTO dto)
        {
            try
            {
                // The application call returns nothing, so success here means only that it
                // finished without throwing.
                _aplicContratoAdesaoImpressao.ConfirmarImpressaoContratoAneel(dto);
                return RetSucesso();
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        [HttpPost("AtualizarAtendimentoImpressaoContratoAneel")]
        public IActionResult AtualizarAtendimentoImpressaoContratoAneel([FromBody] AtualizarAtendimentoImpressaoContratoAneelDTO dto)
        {
            try
            {
                _aplicContratoAdesaoImpressao.AtualizarAtendimentoImpressaoContratoAneel(dto);
                return RetSucesso();
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
