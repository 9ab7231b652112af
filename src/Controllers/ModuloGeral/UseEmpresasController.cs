/*
 * Exposes the company information from IAplicUseEmpresas as one authenticated GET. The service
 * result is returned through RetSucesso, and failures become RetErro with the treated message.
 */
using System;
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{
    [Authorize]
    [Route("api/UseEmpresas")]
    public class UseEmpresasController : ControllerSeldavioBase
    {
        private readonly IAplicUseEmpresas _aplicUseEmpresas;
        public UseEmpresasController(IAplicUseEmpresas aplicUseEmpresas) => _aplicUseEmpresas = aplicUseEmpresas;

        /// <summary>
        /// With no route template, this action answers at the controller root: GET api/UseEmpresas.
        /// </summary>
        [HttpGet]
        public IActionResult BuscaInformacoesEmpresa()
        {
            try
            {
                var resposta = _aplicUseEmpresas.BuscaInformacoesEmpresa();
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }
    }
}
