/*
 * The achievements. A code's name is its key in the achievements service and the name the
 * content data uses for it.
 */
namespace JumpKing.MiscSystems.Achievements
{
    public enum AchievementCode
    {
        JUMP_1000,
        JUMP_10000,
        JUMP_100000,
        FALL_100,
        FALL_1000,

        WIN,
        WIN_NO_FALLS,
        WIN_TIME_60,
        WIN_TIME_15,
        WIN_WITH_CROWN,
        WIN_WITH_SHOES,
        WIN_TOUCH_CROW_2,
        WIN_GIANTBOOTS_REGULAR,
        WIN_ICERING_REGULAR,

        WIN_NBP,
        WIN_NBP_NO_FALLS,
        WIN_GIANTBOOTS_NBP,
        WIN_ICERING_NPB,

        WIN_OWL,
        WIN_OWL_2_FALL,
        WIN_TIME_60_OWL,
        WIN_TIME_30_OWL,
        WIN_GIANTBOOTS_OWL,
        WIN_ICERING_OWL,

        GET_OWLCAPE,
        GET_GNOME_HAT,
        WEAR_GIANTBOOTS_AND_ICERING,
        WEAR_TUNIC_YELLOWSHOES_AND_GNOMEHAT,
        WEAR_SHOES_RING_AND_OWLCAPE,

        CHASE_BIRD_PAST_SNOWSTORM,
        CHASE_AWAY_BUG,
    }
}
