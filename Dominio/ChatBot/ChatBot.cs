/*
 * Shapes for chat-bot service records. AtendChatBot is the stored record and extends the insert
 * request with a code, a protocol and a time. The remaining shapes are small requests keyed by UC
 * or record codes.
 */
using System;

namespace Dominio.ChatBot
{
    public class GeraProtocoloInsereAtendChatBotDTO
    {
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Telefone { get; set; }
        public string Assunto { get; set; }
    }

    public class AtendChatBot : GeraProtocoloInsereAtendChatBotDTO
    {
        public int Codigo { get; set; }
        public string Protocolo { get; set; }
        public DateTime Data { get; set; } = DateTime.Now;
        /// <summary>
        /// Nullable, so a record can exist without an Atendimento; VincularChatBotAtendWebDTO
        /// carries both codes for such a link.
        /// </summary>
        public int? CodigoAtendimento { get; set; }
    }

    public class VincularChatBotAtendWebDTO
    {
        public int CodigoAtendChatBot { get; set; }
        public int CodigoAtendimento { get; set; }
    }

    public class GerarReligacaoChatBotDTO
    {
        public long CodigoUc { get; set; }
        public int CodigoConsumidor { get; set; }
    }

    public class RecuperarLinkPagtoFlexpagChatBotDTO
    {
        public long CodigoUc { get; set; }
    }
}
