/*
 * Spawns the large centered location title. Constructing one plays the new-location sound and
 * replaces any title still alive from an earlier call. It then creates a LocationFadeText at the
 * middle of the game rectangle, showing the name in upper case. The entity does nothing else and
 * destroys itself before the constructor returns.
 */
using System;
using Microsoft.Xna.Framework;
using JumpKing.MiscEntities;
using JumpKing.Util;
using EntityComponent;

namespace JumpKing.MiscSystems.LocationText
{
    class CenteredLocationText : Entity
    {
        public CenteredLocationText(string p_name)
        {
            var rect = JumpGame.GAME_RECT;
            Vector2 center = rect.Size.ToVector2() / 2f;
            IFadePopupEntity.TimeSections times = new IFadePopupEntity.TimeSections
            {
                fade_in_time = 1,
                stay_time = 3,
                fade_out_time = 3,
            };

            JKContentManager.Audio.NewLocation.Play();

            // The static field keeps at most one title from this class alive, so a newer name cuts
            // the older one short.
            if (_save_last_entity != null && _save_last_entity.IsAlive)
            {
                _save_last_entity.Destroy();
            }
            _save_last_entity =  new LocationFadeText(
                    center,
                    times,
                    new TextStyle
                    {
                        color = Color.White,
                        layered = false,
                    },
                    p_name.ToUpper(),
                    Vector2.One / 2f,
                    JKContentManager.Font.LocationFont
                );

            Destroy();
        }

        static Entity _save_last_entity;
    }
}
