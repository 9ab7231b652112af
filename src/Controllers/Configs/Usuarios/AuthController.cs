/*
 * Handles authentication through three POST endpoints under api/Auth, each delegating to
 * IAplicUsuario. Each wraps the outcome with RetSucesso, or, on any exception, passes it through
 * ExtensaoException.uTratar to RetErro. The password and social variants return the application's
 * result to the caller. The chatbot variant returns only an empty success message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;

namespace Api.Controllers.Configs.Usuarios
{
    /// <summary>
    /// Class-level [Authorize] already covers every action, so the method-level attributes add no
    /// further rule. Callers must be authorized even to reach these authentication routes.
    /// </summary>
    [Authorize]
    [Route("api/Auth")]
    public class AuthController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly Aplicacao.Usuarios.IAplicUsuario _aplicUsuario;

        public AuthController(IConfiguration configuracao, Aplicacao.Usuarios.IAplicUsuario aplicUsuario)
        {
            _configuracao = configuracao;
            _aplicUsuario = aplicUsuario;
        }

        [Authorize]
        [HttpPost]
        public IActionResult Autenticar([FromBody] Aplicacao.Usuarios.AutenticarDTO dto)
        {
            try
            {
                var ret = _aplicUsuario.Autenticar(dto);
                return RetSucesso("", ret);
            }
            catch (System.Exception ex)
            {
                return RetErro(Seldavio.NetCore.Infra.Base.ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpPost("Social")]
        public IActionResult AutenticarSocial([FromBody] Aplicacao.Usuarios.AutenticarSocialDTO dto)
        {
            try
            {
                var ret = _aplicUsuario.AutenticarSocial(dto);
                return RetSucesso("", ret);
            }
            catch (System.Exception ex)
            {
                return RetErro(Seldavio.NetCore.Infra.Base.ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpPost("ChatBot")]
        public IActionResult AutenticarChatBot([FromBody] Aplicacao.Usuarios.AutenticarChatBotDTO dto)
        {
            try
            {
                // Nothing is returned to the client beyond the empty message, and success means
                // only that AutenticarChatBot returned without throwing.
                _aplicUsuario.AutenticarChatBot(dto);
                return RetSucesso("");
            }
            catch (System.Exception ex)
            {
                return RetErro(Seldavio.NetCore.Infra.Base.ExtensaoException.uTratar(ex));
            }
        }
    }
}
