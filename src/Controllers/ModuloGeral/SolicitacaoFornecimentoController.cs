/*
 * Records a supply request for an authenticated caller by passing the posted DTO to
 * IAplicSolicitacaoFornecimento.Inserir. Success carries an empty string as data. On failure only
 * the exception message is returned, not the uTratar form that the neighbouring controllers use.
 */
using Aplicacao.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using Seldavio.NetCore.Api.Base;

namespace Api.Controllers.ModuloGeral
{

    [Authorize]
    [Route("api/SolicitacaoDeFornecimento")]
    public class SolicitacaoFornecimentoController : ControllerSeldavioBase
    {
        private readonly IAplicSolicitacaoFornecimento _aplicSolicitacaoFornecimento;
        public SolicitacaoFornecimentoController(IAplicSolicitacaoFornecimento aplicSolicitacaoFornecimento)
        {
            _aplicSolicitacaoFornecimento = aplicSolicitacaoFornecimento;
        }


        [HttpPost]
        [Route("Inserir")]
        public IActionResult Inserir([FromBody] InserirSolicitacaoFornecimentoDTO dto)
        {
            try
            {
                // The call returns nothing, so the client learns only whether it threw.
                _aplicSolicitacaoFornecimento.Inserir(dto);
                return RetSucesso(data: "");
            }
            catch (Exception ex)
            {
                return RetErro(ex.Message);
            }
        }
    }
}
