/*
 * Reports the application version as text built from four constants on VersaoSistema, wrapped in
 * RetSucesso. Because it only formats constants, the catch branch is unlikely to run.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;
using Infra;

namespace Api.Controllers.ModuloGeral
{
    [Route("api/VersaoSistema")]
    public class VersaoSistemaController : ControllerSeldavioBase
    {
        [HttpGet("RecuperarVersaoSistema")]
        public IActionResult RecuperarVersaoSistema()
        {
            try
            {
                // Joins the application, release and build with dots and appends the database
                // version after a slash. For example, 2, 5, 13 and 7 give "Versão Sistema:
                // 2.5.13/7".
                var resposta = string.Format("Versão Sistema: {0}.{1}.{2}/{3}", VersaoSistema.VERSAO_APLICACAO, VersaoSistema.VERSAO_RELEASE, VersaoSistema.VERSAO_BUILD, VersaoSistema.VERSAO_BANCO);
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }
    }
}
