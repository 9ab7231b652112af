/*
 * Returns a service request history to authenticated callers. It forwards a count and two optional
 * identifiers to IAplicHistoricoSolicitacoes and converts any exception into an error response.
 */
using System;
using Aplicacao.AppConsumidor.HistoricosDeSolicitacoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.AppConsumidor
{
    [Authorize]
    [Route("api/HistoricoSolicitacoes")]
    public class HistoricoSolicitacoesController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicHistoricoSolicitacoes _aplicHistoricoSolicitacoes;
        public HistoricoSolicitacoesController(IConfiguration configuracao, IAplicHistoricoSolicitacoes aplicHistoricoSolicitacoes)
        {
            _configuracao = configuracao;
            _aplicHistoricoSolicitacoes = aplicHistoricoSolicitacoes;
        }
        
        /// <summary>
        /// codigoUc and codigoConsumidor are nullable with null defaults, so the service can tell
        /// an absent filter from a zero one. For ?qtdServicos=5&amp;codigoUc=10 the service
        /// receives 5, 10 and null, while a missing qtdServicos arrives as 0.
        /// </summary>
        [HttpGet("GetHistoricoSolicitacoes")]
        public IActionResult GetHistoricoSolicitacoes([FromQuery] int qtdServicos, long? codigoUc = null, int? codigoConsumidor = null)
        {
            try
            {
                var solicitacoesDaUc = _aplicHistoricoSolicitacoes.RecuperarHistoricoSolicitacoes(qtdServicos, codigoUc, codigoConsumidor);
                
                return RetSucesso("", solicitacoesDaUc);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
