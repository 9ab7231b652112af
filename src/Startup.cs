/*
 * Wires the API. ConfigureServices registers CORS, the database context, every class in the listed
 * assemblies under its interfaces, JWT authentication, controllers with JSON settings, optional
 * API docs and compression. Configure then ensures the database exists and builds the request
 * pipeline in a fixed order. The runtime calls ConfigureServices first, so Configure can resolve
 * services such as Contexto from those registrations.
 */
using Api.Extension;
using Dominio.Infra;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Prometheus;
using Repositorio;
using System.Diagnostics;
using System.Text.Json;
using Seldavio.E2.IntegracaoDocs.Client;
using Seldavio.NetCore.Api.Base;
using Seldavio.NetCore.Domain.Base.Interfaces;
using Seldavio.NetCore.Infra.Base;
using Seldavio.NetCore.Infra.Base.Auth;
using Seldavio.NetCore.Infra.Base.DI;
using Seldavio.NetCore.Infra.Base.Json;
using Seldavio.NetCore.Repositorio.Base;
using Seldavio.NetCore.Repositorio.Base.Contextos;
using Seldavio.NetCore.Repositorio.Base.UoW;

namespace Api
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // SetIsOriginAllowed, accepting every origin, is used in place of AllowAnyOrigin
            // because ASP.NET Core rejects AllowAnyOrigin combined with AllowCredentials.
            services.AddCors(options => options.AddPolicy("AllowAny",
      x => x.AllowAnyHeader().AllowAnyMethod().SetIsOriginAllowed(_ => true).AllowCredentials()));
            #region Configurando coneão com banco
            services.AddApplicationDbContext(Configuration);
            #endregion


            #region Configurando os scann interface com Servico Aplicacao Repositorio

            // This is a Scrutor scan. Each concrete class in the assemblies of these four types is
            // registered under every interface it implements, with one instance per request.
            services.Scan(scan =>
                scan.FromAssembliesOf(
                        typeof(Startup), //Base API 
                        typeof(Aplicacao.Infra.AplicTeste),
                        typeof(RepTeste),
                        typeof(ServTeste))
                    .AddClasses().AsImplementedInterfaces().WithScopedLifetime());
            services.AddScoped(typeof(IRepPersonalizacaoBanco), typeof(RepPersonalizacaoBanco));
            services.AddScoped(typeof(IContextoPersonalizacao), typeof(ContextoPersonalizacao));
            services.AddScoped<IUnitOfWork, UnitOfWork>();
            // This is registered after AddDbContext, and the last registration wins when a single
            // service is resolved, so resolving Contexto yields ContextoBanco.
            services.AddScoped<Contexto, ContextoBanco>();
            services.AddScoped<Aplicacao.ModuloGeral.AplicUc>();

            services.AddHttpContextAccessor();
            #endregion

            services.AddJwtBearerAuthenticationSeldavio();

            // Because AddNewtonsoftJson is also called, MVC reads and writes request and response
            // bodies with Newtonsoft, so the Newtonsoft settings below govern controller JSON.
            // Both configurations keep property names as declared rather than converting them to
            // camelCase.
            services.AddControllers().AddJsonOptions(opts =>
            {
                opts.JsonSerializerOptions.PropertyNamingPolicy = null;
                opts.JsonSerializerOptions.Converters.Add(new UseDateTimeConversorCore());
            }).AddNewtonsoftJson(x =>
            {
                x.SerializerSettings.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
                x.SerializerSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
                x.SerializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver();
                x.SerializerSettings.Converters.Add(new UseDateTimeConversor());
            });

            // API docs are added only when a debugger is attached, whatever the environment.
            if (Debugger.IsAttached)
                services.AddApiDoc();

            services.AddCompression();


        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // Habilita service container para ser aceito no BaseController
            ServiceActivator.Configure(app.ApplicationServices);
            // Contexto is scoped, so it is resolved inside a temporary scope that disposes it once
            // the database has been created if it was absent.
            using (var scope = app.ApplicationServices.CreateScope())
                scope.ServiceProvider.GetRequiredService<Contexto>().Database.EnsureCreated();

            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            app.UseCors("AllowAny");

            if (Debugger.IsAttached)
                app.UseApiDoc();

            // This runs in every environment, not only in Development.
            DesenvConfig.Configure();

            HealthConfig.Configure();

            // ##COMPACTA O RESULTADO
            app.UseResponseCompression();

            // Routing must come before authentication, authorization and the metrics middleware so
            // that they see the matched endpoint, and UseEndpoints must come after all of them.
            app.UseRouting();

            app.UseAuthentication();
            app.UseAuthorization();
            app.UseMetricServer("/metrics");

            app.UseHttpMetrics();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });

        }
    }
}
