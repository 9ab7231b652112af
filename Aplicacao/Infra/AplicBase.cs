using System;
using System.IO;
using System.Linq;
using Dominio.ModuloGeral;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Repositorio;
using Seldavio.E2.IntegracaoDocs.Client;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Aplicacao.Infra
{
    public abstract class AplicBase
    {
        protected readonly ContextoBanco Db;
        protected AplicBase(Contexto contexto) => Db = (ContextoBanco)contexto;

        protected void Salvar(object entidade = null)
        {
            if (entidade != null) Db.Add(entidade);
            Db.SaveChanges();
        }

        // Grava um registro novo com os valores de mesmo nome do DTO.
        protected T Inserir<T>(object dto) where T : class, new()
        {
            var entidade = new T();
            Db.Add(entidade).CurrentValues.SetValues(dto);
            Db.SaveChanges();
            return entidade;
        }

        // Liga o registro de autoatendimento ao atendimento do CRM.
        protected void Vincular<T>(AtualizarAtendimentoDTO dto) where T : class => Db.Set<T>().Where(e => EF.Property<int>(e, "Codigo") == dto.Codigo)
            .ExecuteUpdate(s => s.SetProperty(e => EF.Property<int?>(e, "CodigoAtendimento"), dto.CodigoAtendimento));

        protected static string Protocolo(DateTime data, int codigo) => data.ToString("yyyyMMdd") + codigo.ToString("D6");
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
