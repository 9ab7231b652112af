/*
 * Groups three authenticated service-desk write endpoints under api/Servicos, each delegating to
 * its own application service: voltage levels, second-copy records and print logs. Every action
 * calls its service inside try, answers with RetSucesso, and maps any exception through uTratar to
 * RetErro. Inserts that yield a value wrap it as an id property, while the remaining actions
 * return a bare success.
 */
using System;
using Aplicacao.Atendimentos;
using Dominio.Atendimentos.NiveisDeTensao;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.Configs.Atendimentos
{
    [Authorize]
    [Route("api/Servicos")]
    public class ServicosController : ControllerSeldavioBase
    {
        private readonly IConfiguration _configuracao;
        private readonly IAplicCrmNivelDeTensao _aplicCrmNivelDeTensao;
        private readonly IAplicCrm2Via _aplicCrm2Via;
        private readonly IAplicCrmLogsImpressao _aplicCrmLogsImpressao;
        public ServicosController(IConfiguration configuracao, IAplicCrmNivelDeTensao aplicCrmNivelDeTensao, IAplicCrm2Via aplicCrm2Via, IAplicCrmLogsImpressao aplicCrmLogsImpressao)
        {
            _configuracao = configuracao;
            _aplicCrmNivelDeTensao = aplicCrmNivelDeTensao;
            _aplicCrm2Via = aplicCrm2Via;
            _aplicCrmLogsImpressao = aplicCrmLogsImpressao;
        }
        /// <summary>
        /// Inserir returns nothing here, so the response confirms success without identifying the
        /// created record.
        /// </summary>
        [HttpPost("NiveisDeTensao")]
        public IActionResult InserirNiveisDeTensao([FromBody] InserirCrmNivelDeTensaoDTO dto)
        {
            try
            {
                _aplicCrmNivelDeTensao.Inserir(dto);

                return RetSucesso();
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
        [HttpPost("InserirCrm2Via")]
        public IActionResult InserirCrm2Via([FromBody] InserirCrm2ViaDTO dto)
        {
            try
            {
                // The value returned by Inserir is placed under id in an anonymous object, so the
                // client reads it from that property rather than as the bare body. The remove
                // action below takes such an id.
                var crm2Via = _aplicCrm2Via.Inserir(dto);
            
                return RetSucesso("", new {id = crm2Via});
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
        /// <summary>
        /// The method-level attribute has no template, so the full route comes from Route; for
        /// example, DELETE api/Servicos/RemoverCrm2Via/7 removes id 7.
        /// </summary>
        [HttpDelete]
        [Route("RemoverCrm2Via/{id}")]
        public IActionResult RemoverCrm2Via([FromRoute] int id)
        {
            try
            {
                _aplicCrm2Via.Remover(id);
                
                return RetSucesso();
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }

        [HttpPost("InserirCrmLogsImpressao")]
        public IActionResult InserirCrmLogsImpressao([FromBody] InserirCrmLogsImpressaoDTO dto)
        {
            try
            {
                // This follows the same shape as InserirCrm2Via, exposing the service's return
                // value as id.
                var logsImpressao = _aplicCrmLogsImpressao.Inserir(dto);
            
                return RetSucesso("", new {id = logsImpressao});
            }
            catch (Exception ex)
            {
                return RetErro(ex.uTratar());
            }
        }
    }
}
