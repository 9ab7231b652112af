// Replaces the maker's library (Seldavio.NetCore.Infra.Base): own code, only the members the project calls.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Seldavio.NetCore.Infra.Base.DI;

namespace Seldavio.NetCore.Infra.Base
{
    public static class ExtensaoException
    {
        public static string uTratar(this Exception e) => e.InnerException == null ? e.Message : e.InnerException.uTratar();
    }

    public static class DadosConexaoBase
    {
        public static Dictionary<string, object> Dados { get; } = new Dictionary<string, object>();

        public static void Adicionar(string chave, object valor) => Dados[chave] = valor;
    }

    // Stand-in for the maker's sign-in service: a token signed with Jwt:Chave, valid one hour.
    public static class SeldavioUtil
    {
        public static string RecuperarTokenSeldavio(string autenticacao, string urlApi, string conexao) =>
            new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Expires = DateTime.UtcNow.AddHours(1),
                SigningCredentials = new SigningCredentials(Auth.AuthExtensao.Chave(ServiceActivator.ServiceProvider.GetRequiredService<IConfiguration>()), SecurityAlgorithms.HmacSha256)
            });
    }
}

namespace Seldavio.NetCore.Infra.Base.DI
{
    public static class ServiceActivator
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        public static void Configure(IServiceProvider serviceProvider) => ServiceProvider = serviceProvider;
    }
}

namespace Seldavio.NetCore.Infra.Base.Auth
{
    public static class AuthExtensao
    {
        public static SymmetricSecurityKey Chave(IConfiguration configuration) => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Chave"]));

        public static IServiceCollection AddJwtBearerAuthenticationSeldavio(this IServiceCollection services)
        {
            services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer();
            services.AddOptions<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme).Configure<IConfiguration>((o, c) =>
                o.TokenValidationParameters = new TokenValidationParameters { IssuerSigningKey = Chave(c), ValidateIssuer = false, ValidateAudience = false });
            return services;
        }
    }
}

namespace Seldavio.NetCore.Infra.Base.Json
{
    public class UseDateTimeConversorCore : System.Text.Json.Serialization.JsonConverter<DateTime>
    {
        public override DateTime Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options) => DateTime.Parse(reader.GetString());

        public override void Write(System.Text.Json.Utf8JsonWriter writer, DateTime value, System.Text.Json.JsonSerializerOptions options) => writer.WriteStringValue(value.ToString("yyyy-MM-ddTHH:mm:ss"));
    }

    public class UseDateTimeConversor : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DateTime) || objectType == typeof(DateTime?);

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer) =>
            reader.Value is DateTime data ? data : string.IsNullOrEmpty(reader.Value?.ToString()) ? null : DateTime.Parse(reader.Value.ToString());

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer) => writer.WriteValue(((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss"));
    }
}
