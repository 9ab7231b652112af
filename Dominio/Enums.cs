/*
 * Enumerations shared across the domain. Each starts at 1, so a field left at the default value 0
 * matches no named member.
 */
namespace Dominio.Enums
{
    public enum SituacaoUc { Ligada = 1, Cortada, Desligada }

    public enum ClasseConsumo { Residencial = 1, Comercial, Industrial, Rural, PoderPublico }

    public enum TipoAtendimento { FaltaDeEnergia = 1, Religacao }

    public enum SituacaoAtendimento { Aberto = 1, Concluido, Cancelado }

    public enum TipoBandeira { Verde = 1, Amarela, Vermelha1, Vermelha2 }

    public enum TipoToken { ConfirmacaoEmail = 1, RedefinicaoSenha }
}
