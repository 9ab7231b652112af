/*
 * Serves read-only parameter data, such as URLs, message contents, company information and social
 * network links. Each GET is forwarded to IAplicParamCrm and the result is wrapped with
 * RetSucesso. The class has no Authorize attribute, so access is set per action: four actions
 * carry Authorize, while RecuperarUrlEntendaSuaConta and RecuperarLinksRedeSocial do not. Each
 * action catches any exception and returns it through uTratar and RetErro.
 */
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{
    [Route("api/ParamCrm")]
    public class ParamCrmController : ControllerSeldavioBase
    {
        private readonly IAplicParamCrm _aplicParamCrm;
        public ParamCrmController(IAplicParamCrm aplicParamCrm)
        {
            _aplicParamCrm = aplicParamCrm;
        }

        /// <summary>
        /// Authorize is listed after the route attribute. Attribute order has no effect, so this
        /// action still requires an authenticated user.
        /// </summary>
        [HttpGet("RecuperarUrlPoliticaPrivacidade")]
        [Authorize]

        public IActionResult RecuperarUrlPoliticaPrivacidade()
        {
            try
            {
                var url = _aplicParamCrm.RecuperarUrlPoliticaPrivacidade();
                return RetSucesso(data: url);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        /// <summary>
        /// There is no Authorize attribute here or on the class, so the attribute-based check that
        /// the other actions get does not apply to this one.
        /// </summary>
        [HttpGet("RecuperarUrlEntendaSuaConta")]
        public IActionResult RecuperarUrlEntendaSuaConta()
        {
            try
            {
                var url = _aplicParamCrm.RecuperarUrlEntendaSuaConta();
                return RetSucesso(data: url);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        [HttpGet("RecuperarDadosMsgFaltaDeEnergia")]
        [Authorize]
        public IActionResult RecuperarDadosMsgFaltaDeEnergia()
        {
            try
            {
                RetDadosMsgFaltaDeEnergiaDTO dadosMsgFaltaDeEnergiaDTO = _aplicParamCrm.RecuperarDadosMsgFaltaDeEnergia();
                return RetSucesso(data: dadosMsgFaltaDeEnergiaDTO);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        [HttpGet("BuscaInformacoesEmpresa")]
        [Authorize]
        public IActionResult BuscaInformacoesEmpresa()
        {
            try
            {
                RetInformacoesEmpresaDTO informacaoEmpresaDTO = _aplicParamCrm.BuscaInformacoesEmpresa();
                return RetSucesso(data: informacaoEmpresaDTO);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        [HttpGet("RecuperarDadosMsgRemocaoPostesAv")]
        [Authorize]
        public IActionResult RecuperarDadosMsgRemocaoPostesAv()
        {
            try
            {
                RetDadosMsgRemocaoPostesAvDTO retDadosMsgRemocaoPostesAvDTO = _aplicParamCrm.RecuperarDadosMsgRemocaoPostesAv();
                return RetSucesso(data: retDadosMsgRemocaoPostesAvDTO);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        /// <summary>
        /// This action also has no Authorize attribute. The RetLinkRedeSolcial is sent to the
        /// client as it comes from the application layer.
        /// </summary>
        [HttpGet("RecuperarLinksRedeSocial")]
        public IActionResult RecuperarLinksRedeSocial()
        {
            try
            {
                RetLinkRedeSolcial retLinkRedeSolcial = _aplicParamCrm.RecuperarLinksRedeSocial();
                return RetSucesso(data: retLinkRedeSolcial);
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
