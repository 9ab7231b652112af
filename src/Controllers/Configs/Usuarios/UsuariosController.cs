/*
 * Serves user-account operations under api/Usuarios, on top of the list behaviour inherited from
 * ControllerListaGuidBase, which receives the same IAplicUsuario instance through the base
 * constructor. Each action binds its input and calls one or two IAplicUsuario methods. It then
 * wraps the outcome in RetSucesso, sometimes with a fixed message, or passes any exception through
 * ExtensaoException.uTratar to RetErro. No [Authorize] is set on this class itself: most actions
 * add it, while the two App routes carry none here. Email tokens follow an order: GerarTokenEmail
 * returns a TokenETipoDTO, and ValidarTokenEmail takes that same type, checks it and then calls
 * RemoveTokenEmail.
 */
using Aplicacao.Usuarios;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.Configs.Usuarios
{
    [Route("api/Usuarios")]
    public class UsuariosController : ControllerListaGuidBase<IAplicUsuario, Dominio.Usuarios.View.UsuarioView>
    {
        private readonly IConfiguration _configuracao;
        /// <summary>
        /// This is the same instance passed to base(aplicUsuario). This field is what the actions
        /// declared in this class call.
        /// </summary>
        private readonly IAplicUsuario _aplicUsuario;

        public UsuariosController(
            IConfiguration configuracao,
            IAplicUsuario aplicUsuario) : base(aplicUsuario)
        {
            _configuracao = configuracao;
            _aplicUsuario = aplicUsuario;
        }

        [Authorize]
        [HttpPost]
        public IActionResult CriarUsuario([FromBody] InserirUsuarioDTO dto)
        {
            try
            {
                // Whatever Inserir returns is sent back as the success payload with an empty
                // message.
                var retorno = _aplicUsuario.Inserir(dto);
                return RetSucesso("", retorno);
            }
            catch (System.Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpGet]
        [Route("RecuperarServicosSolicitados")]
        public IActionResult RecuperarServicosSolicitados([FromQuery] Dominio.ModuloGeral.RecuperarServicosSolicitadosDTO dto)
        {
            try
            {
                var retorno = _aplicUsuario.RecuperarServicosSolicitados(dto);
                return RetSucesso("", retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }


        [Authorize]
        [HttpGet]
        [Route("RecuperarUCsAdcionaisConsumidor")]
        public IActionResult RecuperarUCsAdcionaisConsumidor([FromQuery] string inscricao)
        {
            try
            {
                var retorno = _aplicUsuario.RecuperarUCsAdcionaisConsumidor(inscricao);
                return RetSucesso("", retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        /// <summary>
        /// This uses the same DTO and the same application call as RecuperarServicosSolicitados,
        /// but on a separate route that has no [Authorize] attribute in this class.
        /// </summary>
        [HttpGet]
        [Route("RecuperarServicosSolicitadosApp")]
        public IActionResult RecuperarServicosSolicitadosApp([FromQuery] Dominio.ModuloGeral.RecuperarServicosSolicitadosDTO dto)
        {
            try
            {
                var retorno = _aplicUsuario.RecuperarServicosSolicitados(dto);
                return RetSucesso("", retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        /// <summary>
        /// The route token {AtendimentoPai} binds to atendimentoPai because route values match
        /// names case-insensitively. A segment that is not an integer fails binding and leaves the
        /// parameter at 0 for the call.
        /// </summary>
        [HttpGet]
        [Route("RecuperarAtendimentosFilhoApp/{AtendimentoPai}")]
        public IActionResult RecuperarAtendimentosFilhoApp([FromRoute] int atendimentoPai)
        {
            try
            {
                // The App suffix exists only on the route. The application method called is
                // RecuperarAtendimentosFilho.
                var retorno = _aplicUsuario.RecuperarAtendimentosFilho(atendimentoPai);
                return RetSucesso("", retorno);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }


        [Authorize]
        [HttpGet]
        [Route("RecuperarUrlEntendaSuaConta")]
        public IActionResult RecuperarUrlEntendaSuaConta()
        {
            try
            {
                // This takes no input. The URL comes entirely from the application layer and is
                // returned as the payload.
                var ret = _aplicUsuario.RecuperarUrlEntendaSuaConta();
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }


        [Authorize]
        [HttpGet]
        [Route("RecuperarUrlPoliticasPrivacidade")]
        public IActionResult RecuperarUrlPoliticasPrivacidade()
        {
            try
            {
                var ret = _aplicUsuario.RecuperarUrlPoliticasPrivacidade();
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }

        }

        [Authorize]
        [HttpPost("RedefinirSenha")]
        public IActionResult RedefinirSenha([FromBody] Dominio.Usuarios.RedefinirSenhaDTO dto)
        {
            try
            {
                // The fixed success message is sent once RedefinirSenha returns. Any rejection
                // must surface as an exception to reach RetErro.
                _aplicUsuario.RedefinirSenha(dto);
                return RetSucesso("Senha alterada com sucesso!");
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }


        [Authorize]
        [HttpPost("GerarTokenEmail")]
        public IActionResult GerarTokenEmail([FromBody] Dominio.Usuarios.EmailDTO dto)
        {
            try
            {
                // The returned token-and-type pair goes back to the client. It is the same type
                // ValidarTokenEmail accepts as its body.
                Dominio.Usuarios.TokenETipoDTO ret = _aplicUsuario.GerarTokenEmail(dto);
                return RetSucesso("Token gerado com sucesso!", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }


        [Authorize]
        [HttpPost("ValidarTokenEmail")]
        public IActionResult ValidarTokenEmail([FromBody] Dominio.Usuarios.TokenETipoDTO dto)
        {
            try
            {
                // Removal runs only if validation returns without throwing. A failed check reaches
                // RetErro without RemoveTokenEmail ever being called. A passed check is followed
                // at once by RemoveTokenEmail for the same dto. Swapping the two calls would
                // remove before checking.
                _aplicUsuario.ValidarTokenEmail(dto);
                _aplicUsuario.RemoveTokenEmail(dto);
                return RetSucesso("Token de verificação está válido!");
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpPost("LiberarAutenticacao")]
        public IActionResult LiberarAutenticacao([FromBody] Dominio.Usuarios.TokenDTO dto)
        {
            try
            {
                // Only the Token string is passed on. A body that binds to null makes dto.Token
                // throw inside the try, which ends in RetErro.
                _aplicUsuario.LiberarAutenticacao(dto.Token);
                return RetSucesso("Autenticação liberada!");
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpGet]
        [Route("RecuperarAceitePoliticaPrivacidade")]
        public IActionResult RecuperarAceitePoliticaPrivacidade([FromQuery] string emailInscricao)
        {
            try
            {
                var ret = _aplicUsuario.RecuperarAceitePoliticaPrivacidade(emailInscricao);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpPost("AtualizarAceitePoliticaPrivacidade")]
        public IActionResult AtualizarAceitePoliticaPrivacidade([FromBody] Dominio.Usuarios.AtualizarAceitePoliticaPrivacidadeDTO dto)
        {
            try
            {
                _aplicUsuario.AtualizarAceitePoliticaPrivacidade(dto);
                return RetSucesso("");
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpPost("SalvarLogConexao2ViaRapida")]
        public IActionResult SalvarLogConexao2ViaRapida([FromBody] Dominio.Usuarios.SalvarLogConexao2ViaRapidaDTO dto)
        {
            try
            {
                // The log type is fixed to UcsAdicionaisPagtoGeral, the first argument is null and
                // the third is true, so only CodigoUc varies with the request. Nothing is returned
                // beyond the empty success message.
                _aplicUsuario.SalvarLogConexao(null, Dominio.Infra.TipoLogsConexao.UcsAdicionaisPagtoGeral, true, dto.CodigoUc);
                return RetSucesso("");
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpPost("AlterarEmail")]
        public IActionResult AlterarEmail([FromBody] Dominio.Usuarios.AlterarEmailDTO dto)
        {
            try
            {
                _aplicUsuario.AlterarEmail(dto);
                return RetSucesso("E-mail alterado com sucesso!");
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpGet]
        [Route("ExisteConsumidorPorInscricao")]
        public IActionResult ExisteConsumidorPorInscricao([FromQuery] string inscricao)
        {
            try
            {
                // inscricao is forwarded as given. If the query key is absent it arrives as null,
                // and whatever the application layer returns or throws for that decides the
                // response.
                var ret = _aplicUsuario.ExisteConsumidorPorInscricao(inscricao);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }

        [Authorize]
        [HttpGet]
        [Route("ValidarCodigoRedefinicaoSenha")]
        public IActionResult ValidarCodigoRedefinicaoSenha([FromQuery] Dominio.Usuarios.ValidarCodigoRedefinicaoSenhaDTO dto)
        {
            try
            {
                // Unlike RedefinirSenha, which reads its DTO from the body, this check binds its
                // DTO from the query string. It returns the application's result as the payload.
                var ret = _aplicUsuario.ValidarCodigoRedefinicaoSenha(dto);
                return RetSucesso("", ret);
            }
            catch (Exception ex)
            {
                return RetErro(ExtensaoException.uTratar(ex));
            }
        }
    }
}
