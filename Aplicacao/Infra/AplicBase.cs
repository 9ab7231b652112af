using System.IO;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Http;
using Repositorio;
using Seldavio.E2.IntegracaoDocs.Client;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Aplicacao.Infra
{
    public abstract class AplicBase
    {
        protected readonly ContextoBanco Db;
        protected AplicBase(Contexto contexto) => Db = (ContextoBanco)contexto;
    }

    public class AplicTeste { }

    public class HelperSeldavioDocs
    {
        private readonly IRepUseSistemas _repUseSistemas;
        public HelperSeldavioDocs(IRepUseSistemas repUseSistemas) => _repUseSistemas = repUseSistemas;

        public IntegracaoDocsClient CriarIntegracaoDocs()
        {
            var sistema = _repUseSistemas.RecuperarPorCodigo(530);
            return new IntegracaoDocsClient(sistema.UrlIntegracaoDocs, sistema.HashIntegracaoDocs);
        }

        public byte[] ConvertIFormFileToByteArray(IFormFile arquivo)
        {
            using var memoria = new MemoryStream();
            arquivo.CopyTo(memoria);
            return memoria.ToArray();
        }
    }
}
