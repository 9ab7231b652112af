// Replaces the maker's library (Seldavio.NetCore.Api.Base, Domain.Base.Interfaces): own code, only the members the project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Seldavio.NetCore.Domain.Base.Interfaces;
using Seldavio.NetCore.Infra.Base;

namespace Seldavio.NetCore.Domain.Base.Interfaces
{
    public interface IAplicListaBase<TView>
    {
        List<TView> RecuperarLista();
    }

    public interface IAplicListaGuidBase<TView> : IAplicListaBase<TView> { }
}

namespace Seldavio.NetCore.Api.Base
{
    public abstract class ControllerSeldavioBase : ControllerBase
    {
        protected IActionResult RetSucesso(string mensagem = "", object data = null) => Ok(new { Sucesso = true, Mensagem = mensagem, Data = data });

        protected IActionResult RetErro(string mensagem, object data = null) => BadRequest(new { Sucesso = false, Mensagem = mensagem, Data = data });

        protected IActionResult RetErro(Exception e) => RetErro(e.uTratar());
    }

    public abstract class ControllerListaBase<TAplic, TView> : ControllerSeldavioBase where TAplic : IAplicListaBase<TView>
    {
        private readonly TAplic _aplic;
        protected ControllerListaBase(TAplic aplic) => _aplic = aplic;

        [HttpGet]
        public IActionResult RecuperarLista()
        {
            try
            {
                return RetSucesso("", _aplic.RecuperarLista());
            }
            catch (Exception e)
            {
                return RetErro(e);
            }
        }
    }

    public abstract class ControllerListaGuidBase<TAplic, TView> : ControllerListaBase<TAplic, TView> where TAplic : IAplicListaGuidBase<TView>
    {
        protected ControllerListaGuidBase(TAplic aplic) : base(aplic) { }
    }

    public static class ApiDocExtensao
    {
        public static IServiceCollection AddApiDoc(this IServiceCollection services) => services.AddSwaggerGen();

        public static IApplicationBuilder UseApiDoc(this IApplicationBuilder app) => app.UseSwagger().UseSwaggerUI();
    }

    public static class HealthConfig
    {
        public static DateTime Inicio { get; private set; }

        public static void Configure() => Inicio = DateTime.Now;
    }
}

namespace Seldavio.NetCore.Api.Base.Enum
{
    public class ItemEnumDTO
    {
        public int Value { get; set; }
        public string Text { get; set; }
    }

    public class RetornoEnumDTO
    {
        public string Nome { get; set; }
        public List<ItemEnumDTO> Itens { get; set; }
    }

    public static class EnumHelper
    {
        public static List<RetornoEnumDTO> RecuperarTodos(string assembly, string filtro, string nameSpace) =>
            Assembly.Load(assembly).GetTypes().Where(t => t.IsEnum && t.Namespace == nameSpace && t.Name.Contains(filtro)).Select(t => new RetornoEnumDTO
            {
                Nome = t.Name,
                Itens = t.GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => new ItemEnumDTO
                {
                    Value = Convert.ToInt32(f.GetValue(null)),
                    Text = f.GetCustomAttribute<DescriptionAttribute>()?.Description ?? f.Name
                }).ToList()
            }).ToList();
    }
}
