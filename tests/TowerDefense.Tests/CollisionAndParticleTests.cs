using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using TowerDefense;
using Xunit;

namespace TowerDefense.Tests
{
    /// <summary>
    /// CollisionManager and the particle effects, through the game's creeps, weapons and
    /// projectiles. These classes share static state (CollisionManager.Collection), hence one
    /// collection for every test that touches it.
    /// </summary>
    [Collection("Game statics")]
    public class CollisionAndParticleTests : IDisposable
    {
        /// <summary>
        /// Hands out no textures, so effects can be registered without a graphics device
        /// (nothing here draws).
        /// </summary>
        class TexturelessContent : ContentManager
        {
            public TexturelessContent() : base(new GameServiceContainer()) { }

            public override T Load<T>(string assetName)
            {
                return default(T);
            }
        }

        // Effect files are read relative to the game's folder, as World's are.
        readonly string effectFile = "td-effect-" + Guid.NewGuid().ToString("N") + ".xml";

        public CollisionAndParticleTests()
        {
            CollisionManager.Collection.Clear();
            Creep.ParticleEffectManager = null;
            LaserProjectile.ParticleEffectManager = null;
            // A burst of 3, then a stream of particles living half a second, released until Stop.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, effectFile),
                "<ParticleEffect><Burst>3</Burst><Rate>20</Rate><Duration>-1</Duration><LifeMin>0.5</LifeMin><LifeMax>0.5</LifeMax><SpeedMin>10</SpeedMin><SpeedMax>10</SpeedMax></ParticleEffect>");
        }

        public void Dispose()
        {
            CollisionManager.Collection.Clear();
            File.Delete(Path.Combine(AppContext.BaseDirectory, effectFile));
        }

        static Creep NewCreep(Vector2 position)
        {
            Creep creep = new Creep { Life = 1000, MaxLife = 1000, Immune = new Immune(), Position = position };
            creep.Initialize();
            return creep;
        }

        static Tower NewLaserTower()
        {
            Tower tower = new Tower { GroundTarget = true, Position = Vector2.Zero };
            tower.Weapon = new LaserWeapon(tower);
            return tower;
        }

        /// <summary>
        /// Fires the tower's laser at the creep and runs the collision manager until the laser
        /// is gone (at most two seconds of 60 frames).
        /// </summary>
        static Projectile FireAndRun(Tower tower, Creep creep)
        {
            tower.Weapon.Fire(Vector2.UnitX, creep);
            Projectile laser = Assert.Single(tower.Projectiles);
            for (int frame = 0; frame < 120 && laser.Active; frame++)
                CollisionManager.Update(1f / 60f);
            return laser;
        }

        [Fact]
        public void ObjectsMoveByTheirVelocityAndTheDeadAreRemoved()
        {
            Creep creep = NewCreep(new Vector2(100, 100));
            creep.Velocity = new Vector2(30, -40);

            CollisionManager.Update(0.5f);
            Assert.Equal(new Vector2(115, 80), creep.Position);

            creep.Die(null, true);
            CollisionManager.Update(0.5f);
            Assert.Equal(new Vector2(115, 80), creep.Position);
            Assert.DoesNotContain(creep, CollisionManager.Collection);
        }

        [Fact]
        public void ALaserReachingACreepDamagesItDiesAndIsRemoved()
        {
            Creep creep = NewCreep(new Vector2(100, 0));
            Tower tower = NewLaserTower();

            Projectile laser = FireAndRun(tower, creep);

            Assert.False(laser.Active);
            Assert.InRange(laser.Damage, 1, 29);
            Assert.Equal(1000 - laser.Damage, creep.Life);
            Assert.DoesNotContain(laser, CollisionManager.Collection);
            Assert.Contains(creep, CollisionManager.Collection);
        }

        [Fact]
        public void ACreepImmuneToLasersTakesNoDamage()
        {
            Creep creep = NewCreep(new Vector2(100, 0));
            creep.Immune.Laser = true;

            Projectile laser = FireAndRun(NewLaserTower(), creep);

            Assert.False(laser.Active);
            Assert.Equal(1000, creep.Life);
            Assert.DoesNotContain(laser, CollisionManager.Collection);
        }

        [Fact]
        public void ASpawnedEffectFollowsItsObjectUntilTheObjectDies()
        {
            ParticleEffectManager manager = new ParticleEffectManager(new TexturelessContent());
            manager.RegisterParticleEffect(ParticleEffectType.FreezeTrail, effectFile, 4);
            Creep creep = NewCreep(new Vector2(10, 10));

            ParticleEffect trail = manager.SpawnEffect(ParticleEffectType.FreezeTrail, creep);
            creep.Position = new Vector2(50, 60);
            manager.Update(0.1f);
            Assert.Equal(new Vector2(50, 60), trail.Position);
            // The burst and the stream leave from where the creep is at the first update (they
            // move 10 px a second), not from where it was spawned.
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            int count = (int)typeof(ParticleEffect).GetField("particleCount", flags).GetValue(trail);
            Particle[] particles = (Particle[])typeof(ParticleEffect).GetField("particles", flags).GetValue(trail);
            Assert.Equal(5, count);
            for (int i = 0; i < count; i++)
                Assert.InRange(Vector2.Distance(particles[i].Position, new Vector2(50, 60)), 0f, 1.01f);

            creep.Die(null, true);
            creep.Position = new Vector2(90, 90);
            manager.Update(0.1f);
            Assert.Equal(new Vector2(50, 60), trail.Position);
            // No more particles are released; the last ones live out their half second.
            manager.Update(0.6f);
            Assert.False(trail.Active);
        }

        [Fact]
        public void StopEndsAnEffectAndThePoolIsReused()
        {
            ParticleEffectManager manager = new ParticleEffectManager(new TexturelessContent());
            manager.RegisterParticleEffect(ParticleEffectType.LaserExplosion, effectFile, 1);

            Assert.Null(manager.SpawnEffect(ParticleEffectType.RocketExplosion, Vector2.Zero));
            ParticleEffect first = manager.SpawnEffect(ParticleEffectType.LaserExplosion, Vector2.Zero);
            Assert.NotNull(first);
            Assert.Null(manager.SpawnEffect(ParticleEffectType.LaserExplosion, Vector2.One));

            manager.Update(0.1f);
            first.Stop(false);
            manager.Update(0.1f);
            Assert.True(first.Active);
            manager.Update(0.5f);
            Assert.False(first.Active);

            ParticleEffect second = manager.SpawnEffect(ParticleEffectType.LaserExplosion, Vector2.One);
            Assert.Same(first, second);
            Assert.Equal(Vector2.One, second.Position);

            second.Stop(true);
            Assert.False(second.Active);
            Assert.Same(first, manager.SpawnEffect(ParticleEffectType.LaserExplosion, Vector2.Zero));
        }
    }
}
