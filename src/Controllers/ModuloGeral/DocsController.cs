/*
 * Uploads one file, posted as a form, to the document integration service. For each request it
 * first obtains a token from the agency authentication, API URL and connection string that AplicUc
 * supplies. It then builds a fresh HelperSeldavioDocs and client, converts the upload to bytes and
 * sends it with its title and process list. Any failure is caught and returned through RetErro,
 * including a request without a file.
 */
using Aplicacao.Infra;
using Aplicacao.ModuloGeral;
using Dominio.ModuloGeral;
using Dominio.Infra;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using Seldavio.E2.IntegracaoDocs.Client;
using Seldavio.E2.IntegracaoDocs.Client.DTOs;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Infra.Base;

namespace Api.Controllers.ModuloGeral
{
    [Authorize]
    [Route("api/Docs")]

    public class DocsController : ControllerSeldavioBase
    {
        private readonly IRepUseSistemas _repUseSistemas;
        private readonly IAplicUc _aplicUc;
        /// <summary>
        /// Takes the concrete AplicUc because Startup registers that class by itself, not under
        /// IAplicUc.
        /// </summary>
        public DocsController(IRepUseSistemas repUseSistemas, Aplicacao.ModuloGeral.AplicUc aplicUc)
        {
            _repUseSistemas = repUseSistemas;
            _aplicUc = aplicUc;
        }

        [HttpPost]
        public IActionResult CriarDocs([FromForm] InserirAnexoAVDTO dto)
        {
            try
            {
                string tokenSeldavio = SeldavioUtil.RecuperarTokenSeldavio(_aplicUc.RecuperarAutenticacaoExternaAgencia(),
                                                                     _aplicUc.RecuperarUrlApiSeldavio(),
                                                                     _aplicUc.RecuperarConnectionString());
                HelperSeldavioDocs helperDocs = new HelperSeldavioDocs(_repUseSistemas);

                IntegracaoDocsClient client = helperDocs.CriarIntegracaoDocs();

                // The origin and system codes are fixed here. Only the file, its name, the title
                // and the processes come from the request.
                InserirAnexoDTO inserirAnexoDTO = new InserirAnexoDTO
                {
                    Arquivo = helperDocs.ConvertIFormFileToByteArray(dto.Arquivo),
                    CodigoOrigem = 1,
                    CodigoSistema = 530,
                    NomeArquivo = dto.Arquivo.FileName,
                    Origem = 1,
                    Processos = dto.Processos,
                    Titulo = dto.Titulo
                };

                client.Inserir(tokenSeldavio, inserirAnexoDTO);
                return RetSucesso();
            }
            catch (Exception e)
            {
                return RetErro(e);
            }
        }

        /// <summary>
        /// Bound from multipart form fields because the action uses FromForm, which is where an
        /// IFormFile is read from.
        /// </summary>
        public class InserirAnexoAVDTO
        {
            public IFormFile Arquivo { get; set; }
            public string Titulo { get; set; }

            public List<AnexoProcessoDTO> Processos { get; set; }
        }
    }



}
