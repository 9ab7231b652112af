/*
 * Accepts new CrmUcAdd records and their attachments, passing each posted body straight to
 * IAplicCrmUcAdd. ControllerListaBase receives the same service and supplies the listing
 * behaviour. The class carries no Authorize attribute, and errors are returned as the bare
 * exception message.
 */
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Repositorio;
using System;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{

    [Route("api/CrmUcAdd")]
    public class CrmUcAddController : ControllerListaBase<IAplicCrmUcAdd, CrmUcAddView>
    {
        private readonly IAplicCrmUcAdd _aplic;
        /// <summary>
        /// The service is kept here as well as in the base class so that the extra insert methods
        /// can be called on it.
        /// </summary>
        public CrmUcAddController(IAplicCrmUcAdd aplic) : base(aplic)
        {
            _aplic = aplic;
        }

        [HttpPost]
        [Route("InserirCrmUcAdd")]
        public IActionResult InserirCrmUcAdd([FromBody] CrmUcAdd dto)
        {
            try
            {
                _aplic.InserirCrmUcAdd(dto);
                return RetSucesso(data: "");
            }
            catch (Exception ex)
            {
                return RetErro(ex.Message);
            }
        }


        [HttpPost]
        [Route("AdcionarCrmUcAddAnexos")]
        public IActionResult InserirAnexo([FromBody] AdcionarCrmUcAddAnexosDTO dto)
        {
            try
            {
                _aplic.InserirCrmUcAddDocs(dto);
                return RetSucesso(data: "");
            }
            catch (Exception ex)
            {
                return RetErro(ex.Message);
            }
        }
    }
}
