/*
 * Registers the scoped Contexto, built from the BANCOE2 connection string through
 * MultiBancoRepositorioBase's provider setup.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using Seldavio.NetCore.Repositorio.Base;
using Seldavio.NetCore.Repositorio.Base.Contextos;

namespace Api.Extension
{
    public static class DatabaseExtension
    {
        public static IServiceCollection AddApplicationDbContext(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddDbContext<Contexto>(o =>
            {
                string conn = configuration.GetConnectionString("BANCOE2");
                // This check runs when the options are built for a context, not when services are
                // registered. A missing or empty BANCOE2 entry therefore fails at the first point
                // that creates a context.
                if (string.IsNullOrEmpty(conn))
                {
                    throw new Exception("Chave [ConnectionStrings.BANCOE2] não foi encontrada ou string de conexão não foi informada.");
                }

                MultiBancoRepositorioBase.UseMultiBancoSeldavio(o, conn, configuration);
            }, ServiceLifetime.Scoped, ServiceLifetime.Scoped);
            return services;
        }
    }
}
