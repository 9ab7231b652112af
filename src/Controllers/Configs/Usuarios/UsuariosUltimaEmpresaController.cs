/*
 * Answers RecuperarUltimaEmpresaUsuario with a fixed set of four codes, all equal to 1, without
 * reading the request, the configuration or any store. The same file declares
 * UltimaEmpresaUsuarioDTO, a type with one Url property, which this action does not return.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.Configs.Usuarios
{
    public class UltimaEmpresaUsuarioDTO
    {
        public string Url { get; set; }
    }

    [Authorize]
    [Route("api/UsuariosUltimaEmpresa")]
    public class UsuariosUltimaEmpresaController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;

        public UsuariosUltimaEmpresaController(
            IConfiguration configuracao)
        {
            _configuracao = configuracao;
        }


        [Route("RecuperarUltimaEmpresaUsuario")]
        [HttpPost]

        public IActionResult RecuperarUltimaEmpresaUsuario()
        {
            try
            {
                // The anonymous object is serialized with these four property names, under
                // whatever casing the serializer is set to use. The values do not change between
                // requests.
                var empresaUsuario = new {
                    CodigoEmpresaEdp = 1,
                    CodigoLojaEdp = 1,
                    CodigoEmpresaWF = 1,
                    CodigoLojaWF = 1
                };


                return RetSucesso("", empresaUsuario);
            }
            catch (System.Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }
    }
}
