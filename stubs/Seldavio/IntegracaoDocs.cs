// Replaces the maker's document-server client (Seldavio.E2.IntegracaoDocs.Client): the server can't be had,
// so each file is stored under a name of its own in the folder that the url names, its metadata beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Seldavio.E2.IntegracaoDocs.Client.DTOs;

namespace Seldavio.E2.IntegracaoDocs.Client.DTOs
{
    public class AnexoProcessoDTO
    {
        public int Codigo { get; set; }
        public int Tipo { get; set; }
    }

    public class InserirAnexoDTO
    {
        public byte[] Arquivo { get; set; }
        public int CodigoOrigem { get; set; }
        public int CodigoSistema { get; set; }
        public string NomeArquivo { get; set; }
        public int Origem { get; set; }
        public List<AnexoProcessoDTO> Processos { get; set; }
        public string Titulo { get; set; }
    }
}

namespace Seldavio.E2.IntegracaoDocs.Client
{
    public class IntegracaoDocsClient
    {
        private readonly string _url;
        public IntegracaoDocsClient(string url, string hash) => _url = url;

        public void Inserir(string token, InserirAnexoDTO dto)
        {
            var arquivo = Path.Combine(Directory.CreateDirectory(_url).FullName, Guid.NewGuid() + "_" + Path.GetFileName(dto.NomeArquivo));
            File.WriteAllBytes(arquivo, dto.Arquivo);
            File.WriteAllText(arquivo + ".json", JsonSerializer.Serialize(new { dto.Titulo, dto.Processos, dto.CodigoOrigem, dto.CodigoSistema, dto.Origem }));
        }
    }
}
