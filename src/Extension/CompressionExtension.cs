/*
 * Registers gzip response compression at the optimal level and enables it for HTTPS responses too.
 * Startup calls AddCompression in ConfigureServices and UseResponseCompression in Configure, and
 * responses are compressed only when both calls are made.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using System.IO.Compression;

namespace Api.Extension
{
    public static class CompressionExtension
    {
        public static IServiceCollection AddCompression(this IServiceCollection services)
        {
            services.Configure<Microsoft.AspNetCore.ResponseCompression.GzipCompressionProviderOptions>
                (options => { options.Level = CompressionLevel.Optimal; });
            services.AddResponseCompression(options =>
            {

                options.Providers.Add<Microsoft.AspNetCore.ResponseCompression.GzipCompressionProvider>();

                options.EnableForHttps = true;

            });

            return services;
        }
    }
}
