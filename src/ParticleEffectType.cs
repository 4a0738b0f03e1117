/*
 * Names the particle effects that can be spawned, each with a fixed integer value from 0 to 19.
 * Creep spawns CreepSpawn on activation and CreepDie on death, FreezeTrail for both freeze and
 * paralysis, and PoisonTrail while poisoned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TowerDefense
{
    public enum ParticleEffectType
    {
        AirTrail = 0,
        AirExplosion = 1,
        CreepSpawn = 2,
        CreepDie = 3,
        RocketTrail = 4,
        RocketExplosion = 5,
        FreezeTrail = 6,
        FreezeExplosion = 7,
        PoisonTrail = 8,
        PoisonExplosion = 9,
        MineExplosion = 10,
        LaserExplosion = 11,
        MagicTrail = 12,
        MagicExplosion = 13,
        BlackTrail = 14,
        BlackExplosion = 15,
        ZoneExplosion = 16,
        MagicBomb = 17,
        ParalysingBomb = 18,
        NuclearBomb = 19,
    }
}
