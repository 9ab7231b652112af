// Replaces the maker's library (Seldavio.NetCore.Repositorio.Base): own code, only the members the project calls.
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Seldavio.NetCore.Repositorio.Base
{
    public static class MultiBancoRepositorioBase
    {
        public static void UseMultiBancoSeldavio(DbContextOptionsBuilder options, string conn, IConfiguration configuration)
        {
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            options.UseNpgsql(conn);
        }
    }

    public interface IRepPersonalizacaoBanco { }

    public class RepPersonalizacaoBanco : IRepPersonalizacaoBanco { }
}

namespace Seldavio.NetCore.Repositorio.Base.Contextos
{
    public class Contexto : DbContext
    {
        public Contexto(DbContextOptions options) : base(options) { }
    }

    public interface IContextoPersonalizacao { }

    public class ContextoPersonalizacao : IContextoPersonalizacao { }
}

namespace Seldavio.NetCore.Repositorio.Base.UoW
{
    public interface IUnitOfWork
    {
        void Commit();
    }

    public class UnitOfWork : IUnitOfWork
    {
        private readonly Contexto _contexto;
        public UnitOfWork(Contexto contexto) => _contexto = contexto;

        public void Commit() => _contexto.SaveChanges();
    }
}
