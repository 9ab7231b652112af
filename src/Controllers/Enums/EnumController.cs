/*
 * Lists the domain's enums over HTTP by asking EnumHelper for every enum found under the
 * "Dominio.Enums" namespace. RecuperarTodos returns the whole list, and RecuperarEnum picks one
 * entry by name. Both actions rebuild the list through RecuperarBase on each request, because
 * nothing here caches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Api.Base.Enum;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.Enums
{
    [Route("api/Enum")]
    public class EnumController : ControllerSeldavioBase
    {
        /// <summary>
        /// Static and stateless, so both actions share the same lookup, and each call runs
        /// EnumHelper.RecuperarTodos again.
        /// </summary>
        public static List<RetornoEnumDTO> RecuperarBase()
        {
            var resposta = EnumHelper.RecuperarTodos("Dominio", "", "Dominio.Enums");

            return resposta;
        }

        [HttpGet]
        [Route("RecuperarTodos")]
        public List<RetornoEnumDTO> RecuperarTodos()
        {
            try
            {
                return RecuperarBase();
            }
            catch (Exception e)
            {
                // The new Exception carries only the uTratar() text as its message and takes no
                // inner exception, so the original stack trace is not passed on.
                throw new Exception(e.uTratar());
            }
        }

        [HttpGet]
        [Route("RecuperarEnum")]
        public IActionResult RecuperarEnum(string nome)
        {
            try
            {
                // Matching uses string ==, so it is exact and case-sensitive: "status" does not
                // find "Status". If two entries share a name, the first one wins.
                var item = RecuperarBase().FirstOrDefault(x => x.Nome == nome);

                if (item == null)
                {
                    return RetErro($"Enum ou classe com nome {nome} não foi encontrado.", null);
                }
                else
                {
                    // Only the entry's Itens are returned, sorted by Text, and the message is
                    // empty.
                    return RetSucesso("", item.Itens.OrderBy(p => p.Text));
                }
            }
            catch (Exception e)
            {
                return RetErro(e);
            }
        }
    }
}
