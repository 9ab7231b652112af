using Dominio.ChatBot;
using Dominio.ModuloGeral;

namespace Aplicacao.ChatBot
{
    public interface IAplicAtendChatBot
    {
        object RecuperarDadosUc(long codigoUc);
        object RecuperarDadosDebitos(long codigoUc, int codigoConsumidor);
        object RecuperaDadosInformarAutoLeitura(long codigoUc);
        object RecuperarDadosParaReligacao(long codigoUc);
        object GeraProtocoloInsereAtendChatBot(GeraProtocoloInsereAtendChatBotDTO dto);
        void VincularChatBotAtendWeb(int codigoAtendChatBot, int codigoAtendimento);
        string GerarReligacaoChatBot(GerarReligacaoChatBotDTO dto);
        string RecuperarLinkPagtoFlexpag(long codigoUc);
        object RecuperarDadosTotalDebitos(long codigoUc, int codigoConsumidor);
        object RecuperarDadosPix(int codigoFatura);
        Fatura RecuperarUltimaFaturaUc(long codigoUc, int codigoConsumidor);
        object RecuperarDadosCorte(long codigoUc, int codigoConsumidor);
    }
}
