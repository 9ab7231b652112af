/*
 * Returns integration values to clients: three come from IAplicUseSistemas, and one is a
 * connection string read from configuration. Each action catches its own errors and returns
 * RetErro with the uTratar() text. Only RecuperarStringConexao carries [Authorize]; the class and
 * the other actions declare no authorization attribute here.
 */
using System;
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Seldavio.NetCore.Api.Base;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{
    [Route("api/UseSistemas")]
    public class UseSistemasController : ControllerSeldavioBase
    {
        private readonly IAplicUseSistemas _aplicUseSistemas;
        /// <summary>
        /// Read only by RecuperarStringConexao. The other actions do not use it.
        /// </summary>
        private readonly IConfiguration _configuration;
        public UseSistemasController(IAplicUseSistemas aplicUseSistemas, IConfiguration configuration)
        {
            _aplicUseSistemas = aplicUseSistemas;
            _configuration = configuration;
        }

        /// <summary>
        /// The route and method name are spelled "Itegracao", so clients must use that exact
        /// spelling.
        /// </summary>
        [HttpGet("RecuperarHashItegracaoDocs")]
        public IActionResult RecuperarHashItegracaoDocs()
        {
            try
            {
                var resposta = _aplicUseSistemas.RecuperarHashItegracaoDocs();
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpGet("RecuperarAutenticacaoExternaAgencia")]
        public IActionResult RecuperarAutenticacaoExternaAgencia()
        {
            try
            {
                var resposta = _aplicUseSistemas.RecuperarAutenticacaoExternaAgencia();
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        /// <summary>
        /// This is the only action in this controller marked [Authorize].
        /// </summary>
        [HttpGet("RecuperarStringConexao")]
        [Authorize]
        public IActionResult RecuperarStringConexao()
        {
            try
            {
                // GetSection never returns null. If ConnectionStrings:BANCOE2 is missing, Value is
                // null and is sent back as a successful null payload, not as an error.
                var resposta = _configuration.GetSection("ConnectionStrings").GetSection("BANCOE2").Value;
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }

        [HttpGet("RecuperarTokenExterno")]
        public IActionResult RecuperarTokenExterno()
        {
            try
            {
                var resposta = _aplicUseSistemas.RecuperarTokenExterno();
                return RetSucesso("", resposta);
            }
            catch (Exception e)
            {
                return RetErro(e.uTratar(), null);
            }
        }
    }
}
