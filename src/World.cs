/*
 * Runs one tower-defense level as a game screen. LoadContent builds the map, both path finders,
 * the camera, the wave manager, the entity collections and the particle effects, and stores shared
 * static state (start points, end point, particle manager) on the entity classes. UnloadContent
 * releases the music cue, the content and the particle registrations. Each frame, Update advances
 * waves, creeps, defenses, collisions and particles, turns dead or arrived creeps into gold or
 * lost lives, and ends the level once with a game-over or victory box. HandleInput routes input by
 * the View, Arsenal or Upgrade mode, and Draw renders two camera passes and then the screen-space
 * interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;

namespace TowerDefense
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    public class World : GameScreen
    {
        #region Constantes
        
        // Victoire : continent 3 fin map 5
        const int EndGameContinentIndex = 2;
        /// <summary>
        /// Paired with EndGameContinentIndex when a map is won. If the indices loaded from the
        /// storage device equal this pair, GameFinished is set and the map and continent indices
        /// are not advanced.
        /// </summary>
        const int EndGameMapIndex = 5;

        #endregion

        #region Fields

        /// <summary>
        /// Created by the first LoadContent call and reused if LoadContent runs again.
        /// content.Unload in UnloadContent releases every asset loaded through it.
        /// </summary>
        ContentManager content;
        SpriteFont gameFont;
        /// <summary>
        /// The 16-point font draws the "Press Y to start" prompt in Draw.
        /// </summary>
        SpriteFont gameFont16;
        
        // Maps
        public Map map;

        // Camera
        public Camera camera;

        // Players
        Player[] Players;
        Player currentPlayer;

        // Options
        public GameOption gameOptions;
        /// <summary>
        /// World and Level choose the map and wave files in LoadContent. Update changes Gold when a
        /// creep dies and Lives when a creep reaches the end point.
        /// </summary>
        public MapOption mapOptions;
        /// <summary>
        /// Holds the best score for each difficulty. A win replaces an entry only when the new
        /// score is higher, then writes the object to the device if one is connected.
        /// </summary>
        public MapOptionSaved mapOptionsSaved;



        #region SelectionZone

        Texture2D textureSelection; 

        /// <summary>
        /// La zone selectionnée
        /// </summary>
        public SelectionZone selectionZone;

        #endregion

        /// <summary>
        /// Represente la puissance de feu de l'attaquant.
        /// C'est égal à la somme des prix des tours construites.
        /// </summary>
        public int FirePower;

        /// <summary>
        /// Stretched over plain rectangles in Draw to paint the translucent grey frame around the
        /// play area.
        /// </summary>
        Texture2D blankTexture;
        Texture2D leftBackGroundTexture;
        Texture2D heartTexture;
        Texture2D animalTexture;
        Texture2D animalBackgroundTexture;
        Texture2D warehouseTexture;
        Texture2D startPointTexture;
        Texture2D goldTexture;
        Texture2D typeWavesTexture;
        Texture2D typeDefensesTexture;
        Texture2D typeStatsTexture;        
       Texture2D backgroundInfoTexture;
        Texture2D windowTexture;

        /// <summary>
        /// Stays false until the first V key or Y button press. Until then the wave manager is not
        /// updated, wave infos are not drawn and the start prompt is shown.
        /// </summary>
        bool gameStarted;
        /// <summary>
        /// Set when the game-over or victory box is added, so the end checks in Update run once. It
        /// also tells HandleInput to return to the menus after that box closes.
        /// </summary>
        bool gameIsFinished;
        
        // Managers
        public WaveManager waveManager;        

        /// <summary>
        /// Items are removed only by queuing them with QueuePendingRemoval inside a loop and
        /// calling ApplyPendingRemovals after the loop. This way, no collection is shrunk while it
        /// is being enumerated.
        /// </summary>
        public BatchRemovalCollection<Creep> Creeps;
        public BatchRemovalCollection<GoldAward> GoldAwards;
        public MessagePopupManager messagePopupManager;
        public DefenseManager defenseManager;
        public BatchRemovalCollection<Tower> Towers;
        public TowerSelection towerSelection;
        /// <summary>
        /// Reset to null on every HandleInput call and set again only when a tower sits exactly on
        /// the cursor tile. rockSelected below follows the same rule for rocks.
        /// </summary>
        public Tower towerSelected;
        public BatchRemovalCollection<Rock> Rocks;
        public RockSelection rockSelection;
        public Rock rockSelected;
        public BatchRemovalCollection<Bomb> Bombs;


        public Presentation presentation;
        public CloudManager clouds;

        
        #region Path
        /// <summary>
        /// Ground finder built on map.Area. The aircraft finder below searches a grid of the same
        /// size in which every cell is passable, so flying paths ignore the terrain.
        /// </summary>
        public PathFinder pathFinder;
        public PathFinder pathFinderAircraft;
        #endregion

        // Selections
        public Point SelectedPoint = new Point();
        public Point SelectedZone = new Point();
        Point orientation = Point.Zero;

        // Mode
        public Modes currentMode = Modes.Arsenal;
        /// <summary>
        /// Picks what View mode shows on the left panel: stats or the wave list. A game over resets
        /// it to Waves.
        /// </summary>
        public DisplayTypes currentDisplayType = DisplayTypes.Waves;

        /// <summary>
        /// Decides which defense list HandleInput searches under the cursor. Only Tower and Block
        /// have a selection branch there.
        /// </summary>
        public DefenseTypes currentDefenseType = DefenseTypes.Tower;
        
        // Effects
        private ParticleEffectManager particleEffectManager;

        /// <summary>
        /// In View, input goes to the presentation and the wave manager. In Arsenal, it goes to the
        /// defense manager for building. In Upgrade, it goes to the selection panel of the tower or
        /// rock under the cursor.
        /// </summary>
        public enum Modes
        {
            View,
            Arsenal,
            Upgrade
        }

        public enum DisplayTypes
        {
            Stats,
            Waves
        }

        public enum DefenseTypes
        {
            Tower,
            Block,
            Bomb
        }

        // Inputs
        MouseState mouseState;
        KeyboardState keyboardState;

        /// <summary>
        /// LoadContent sets these intervals to 3 s, 1 s, 100 ms and 100 ms. The struct is public
        /// and this class does not read it back.
        /// </summary>
        public struct HandleInputTimers
        {
            public TimeSpan BuildDefenseTimer;
            public TimeSpan NextWaveTimer;
            public TimeSpan DefenseWantedTimer;
            public TimeSpan MovementTimer;
        }

        public HandleInputTimers handleInputTimers;
        /// <summary>
        /// Pixel position of the starting tile, used once in LoadContent to place the camera
        /// cursor.
        /// </summary>
        Vector2 localisation;
        /// <summary>
        /// Accumulates CreepsDestroyed (the gold of each killed creep) and AnimalsLost (the level
        /// of each arrived creep). On a win, these feed the final score formula.
        /// </summary>
        public Score score;

        #endregion

        #region Initializations

        // Messages box
        private MessageBoxScreen mbEndResults;

            /// <summary>
        /// Constructs a new World object.
        /// </summary>
        public World(GameOption gameOptions, MapOption mapOptions, MapOptionSaved mapOptionsSaved)
        {
            // Durations read by the screen manager's fade: 1.5 s to appear and 0.5 s to disappear.
            // Draw turns the transition into a fade to black.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.mapOptions = mapOptions;
            this.gameOptions = gameOptions;
            this.mapOptionsSaved = mapOptionsSaved;
        }


        /// <summary>
        /// Loads graphics content for this world.
        /// </summary>
        public override void LoadContent()
        {
            // The ContentManager is kept across calls. The static collision collection is emptied
            // so that entries from a previously played map do not collide with this one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Gestion des collisions
            CollisionManager.Collection.Clear();

            #region Polices
            gameFont = content.Load<SpriteFont>("Screens/gamefont");
            gameFont16 = content.Load<SpriteFont>("Screens/gamefont16");
            #endregion

            #region Textures
            textureSelection = content.Load<Texture2D>("Textures/Selection");
            
            blankTexture = content.Load<Texture2D>("Screens/blank");
            leftBackGroundTexture = content.Load<Texture2D>("Textures/Presentation/LeftBackGround");
            heartTexture = content.Load<Texture2D>("Textures/Presentation/Heart");
            animalTexture = content.Load<Texture2D>("Textures/Presentation/Animals/animal01");
            animalBackgroundTexture = content.Load<Texture2D>("Textures/Presentation/Animals/animalBackground");

            startPointTexture = content.Load<Texture2D>("Textures/Presentation/StartPoint");
            warehouseTexture = content.Load<Texture2D>("Textures/Presentation/Warehouse");

            goldTexture = content.Load<Texture2D>("Textures/Presentation/Gold");

            typeWavesTexture = content.Load<Texture2D>("Textures/Presentation/TypeWaves");
            typeStatsTexture= content.Load<Texture2D>("Textures/Presentation/TypeStats");
            typeDefensesTexture= content.Load<Texture2D>("Textures/Presentation/TypeDefenses");
            #endregion

            // Map
            Map.LoadContent(content);
            // The map number is (World - 1) * 5 + Level, padded to three digits. For example,
            // World 2 and Level 3 give 8, which loads "Maps/map008". The waves file below uses the
            // same number, so each map and its waves share an index.
            map = content.Load<Map>(String.Format("Maps/map{0}", (((mapOptions.World - 1) * 5) + mapOptions.Level).ToString().PadLeft(3, '0')));
            map.Initialize(content);

            // Replaces the default animal texture loaded above with the one named by the loaded
            // map.
            animalTexture = content.Load<Texture2D>(map.AnimalTextureName);


            // Presentation's static content takes the map, so it must load after map.Initialize.
            Presentation.LoadContent(content, map);

            CloudManager.LoadContent(content);            

            // Lance la musique
            AudioManager.gameCue = AudioManager.GetCue(String.Format("music{0}", mapOptions.Level));
            // The cue is fetched even with music off, so UnloadContent can still stop and dispose
            // it. The track depends only on Level: World 1 Level 3 and World 2 Level 3 both play
            // "music3".
            if (AudioManager.PlayMusics)
                AudioManager.gameCue.Play();

            // Instancie le pathfinder
            pathFinder = new PathFinder(map.Area);
            pathFinder.HeuristicEstimate = 8;

            // Instancie le pathfinder pour les avions
            Ground[][] tempGrid = new Ground[map.Width][];
            // Builds a Width by Height grid of fresh Ground cells, each with IsPassable set to 1,
            // for the aircraft finder.
            for (int x = 0; x < map.Width; x++)
            {
                tempGrid[x] = new Ground[map.Height];
                for (int y = 0; y < map.Height; y++)
                {
                    tempGrid[x][y] = new Ground();
                    tempGrid[x][y].IsPassable = 1;
                }
            }

            pathFinderAircraft = new PathFinder(tempGrid);
            pathFinderAircraft.HeuristicEstimate = 10;

            // Position de départ au centre de la carte
            SelectedPoint = new Point(map.Width / 2 , map.Height / 2);
            // Integer division picks the middle tile. A 25 by 18 map starts at (12, 9), and
            // GetMouseCoordinates turns that tile into the pixel position that centres the camera.
            localisation = map.GetMouseCoordinates(SelectedPoint);

            // Crée et initialise la camera
            camera = new Camera();
            // 1000 by 720 matches the frame rectangles and the screen-space layout drawn in Draw.
            camera.Width = 1000;
            camera.Height = 720;
            camera.CursorPosition = localisation;
            camera.ZoomTo(1f, .5f);            

            // Gère les vagues
            waveManager = new WaveManager(this);
            // Loads the wave file with the same three-digit number as the map, for example
            // "Waves/waves008".
            WaveManager.Load(content, String.Format("Waves/waves{0}", (((mapOptions.World - 1) * 5) + mapOptions.Level).ToString().PadLeft(3, '0')));

            // Players
            currentPlayer = new Player();

            // Présentation
            presentation = new Presentation(this);

            // Crée et initialise les nuages
            clouds = new CloudManager(ScreenManager.Game);
            // The cloud manager is created and initialized on every load, but Update and Draw use
            // it only when ShowClouds is set.
            clouds.Initialize();
            
            // Créée les collections            
            Creeps = new BatchRemovalCollection<Creep>();
            // The collections are created again on each load, so no creep, tower, rock, bomb or
            // gold popup survives from a previous level.
            Towers = new BatchRemovalCollection<Tower>();
            Rocks = new BatchRemovalCollection<Rock>();
            Bombs = new BatchRemovalCollection<Bomb>();
            GoldAwards = new BatchRemovalCollection<GoldAward>();
            messagePopupManager = new MessagePopupManager();
            // Popups are anchored at x = 650 on the top edge of the screen.
            messagePopupManager.Position = new Vector2(650, 0);
            score = new Score();

            // Charge les ressources statiques
            Tower.LoadContent(this, content);
            DefenseManager.LoadContent(content);
            TowerSelection.LoadContent(content);
            RockSelection.LoadContent(content);
            SelectionZone.LoadContent(content);
            Creep.LoadContent(content);
            // Creep paths read these static fields. FoundPaths and FoundPathsAircraft get one slot
            // per start point, all initially null, which replaces any arrays left by an earlier
            // map.
            Creep.StartPoints = map.StartPoints;
            Creep.EndPoint = map.EndPoint;
            Creep.FoundPaths = new List<PathReturnNode>[Creep.StartPoints.Count];
            Creep.FoundPathsAircraft = new List<PathReturnNode>[Creep.StartPoints.Count];
            Rock.LoadContent(content);
            Bomb.LoadContent(content);
            GoldAward.LoadContent(content);
            MessagePopup.LoadContent(content);
            AirProjectile.LoadContent(content);
            LaserProjectile.LoadContent(content);
            RocketProjectile.LoadContent(content);
            FreezeProjectile.LoadContent(content);
            PoisonProjectile.LoadContent(content);
            MagicProjectile.LoadContent(content);
            BlackProjectile.LoadContent(content);
            ZoneProjectile.LoadContent(content);

            // The build, selection and zone objects are created after their static content is
            // loaded. SelectionZone keeps a reference to this World.
            defenseManager = new DefenseManager();
            towerSelection = new TowerSelection();
            rockSelection = new RockSelection();
            selectionZone = new SelectionZone(this);
            
            // Chargement des effets particles
            particleEffectManager = new ParticleEffectManager(content);
            // Each effect type is registered with its XML definition and a count. UnloadContent
            // unregisters every one of these twenty types.
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.LaserExplosion, "Content/Particles/laserExplosion.xml", 40);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.MineExplosion, "Content/Particles/mineExplosion.xml", 8);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.RocketExplosion, "Content/Particles/rocketExplosion.xml", 24);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.RocketTrail, "Content/Particles/rocketTrail.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.FreezeExplosion, "Content/Particles/freezeExplosion.xml", 24);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.FreezeTrail, "Content/Particles/freezeTrail.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.PoisonExplosion, "Content/Particles/poisonExplosion.xml", 24);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.PoisonTrail, "Content/Particles/poisonTrail.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.CreepDie, "Content/Particles/creepDie.xml", 4);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.CreepSpawn, "Content/Particles/creepSpawn.xml", 4);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.MagicExplosion, "Content/Particles/magicExplosion.xml", 24);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.MagicTrail, "Content/Particles/magicTrail.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.BlackExplosion, "Content/Particles/blackExplosion.xml", 24);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.BlackTrail, "Content/Particles/blackTrail.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.ZoneExplosion, "Content/Particles/zoneExplosion.xml", 24);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.AirExplosion, "Content/Particles/airExplosion.xml", 24);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.AirTrail, "Content/Particles/airTrail.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.MagicBomb, "Content/Particles/magicBomb.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.ParalysingBomb, "Content/Particles/paralysingBomb.xml", 16);
            particleEffectManager.RegisterParticleEffect(ParticleEffectType.NuclearBomb, "Content/Particles/nuclearBomb.xml", 16);
            // The same manager is handed to the static fields of the creep, projectile, zone
            // weapon and bomb classes. Effects they trigger are therefore updated and drawn by
            // this screen's single manager.
            Creep.ParticleEffectManager = particleEffectManager;
            RocketProjectile.ParticleEffectManager = particleEffectManager;
            LaserProjectile.ParticleEffectManager = particleEffectManager;
            FreezeProjectile.ParticleEffectManager = particleEffectManager;
            PoisonProjectile.ParticleEffectManager = particleEffectManager;
            MagicProjectile.ParticleEffectManager = particleEffectManager;
            BlackProjectile.ParticleEffectManager = particleEffectManager;
            ZoneWeapon.ParticleEffectManager = particleEffectManager;
            AirProjectile.ParticleEffectManager = particleEffectManager;
            
            Bomb.ParticleEffectManager = particleEffectManager;

            // HandleInputTimers is a struct, so its members are set directly on the public field
            // rather than on a copy.
            handleInputTimers = new HandleInputTimers();
            handleInputTimers.NextWaveTimer = new TimeSpan(0, 0, 3);
            handleInputTimers.BuildDefenseTimer = new TimeSpan(0, 0, 1);
            handleInputTimers.DefenseWantedTimer = new TimeSpan(0, 0, 0, 0, 100);
            handleInputTimers.MovementTimer = new TimeSpan(0, 0, 0, 0, 100);

            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Unloads graphics content for this world.
        /// </summary>
        public override void UnloadContent()
        {
            // Arrête la musique
            if (AudioManager.gameCue != null)
            {
                // The cue is stopped and released here, music on or off, and the shared reference
                // is cleared so the next screen does not reuse a disposed cue.
                AudioManager.gameCue.Stop(AudioStopOptions.Immediate);
                AudioManager.gameCue.Dispose();
                AudioManager.gameCue = null;
            }
            // Releases the map's static content and then everything loaded through this screen's
            // ContentManager, including fonts, textures and the map itself.
            Map.UnloadContent();
            content.Unload();

            // Décharge les effets particules
            Creep.ParticleEffectManager = null;
            // Only Creep's static reference is cleared. The projectile, weapon and bomb classes
            // keep theirs until the next LoadContent assigns a new manager.
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.MineExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.RocketExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.RocketTrail);            
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.FreezeExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.FreezeTrail);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.PoisonExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.PoisonTrail);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.CreepDie);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.CreepSpawn);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.MagicExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.MagicTrail);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.BlackExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.BlackTrail);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.ZoneExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.LaserExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.AirExplosion);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.AirTrail);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.MagicBomb);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.ParalysingBomb);
            particleEffectManager.UnregisterParticleEffect(ParticleEffectType.NuclearBomb);
        }


        #endregion

        #region Update and Draw and HandleInput

        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // base.Update advances the transition state that IsActive and TransitionPosition come
            // from. All gameplay below is skipped while the screen is not active, for example
            // while the pause menu covers it.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Elapsed seconds as a float, about 0.0167 at 60 frames per second. This value drives
            // every per-frame update except the towers, which receive gameTime.
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Gameplay logic
            if (IsActive)
            {
                //   -----  Présentation  -----

                FirePower = 0;

                // FirePower is rebuilt from zero each frame as the sum of tower prices. Two towers
                // costing 100 and 150 give 250.
                foreach (Tower tour in Towers)
                {
                    FirePower += tour.Price;
                }

                //   -----  Gestion des vagues  -----
                if (gameStarted)
                {
                    // Creeps is passed by reference, so the wave manager works on this field
                    // directly when spawning.
                    waveManager.Update(ref Creeps, timeDelta);
                }

                // Mise à jour des Creeps
                if (Creeps != null)
                {
                    foreach (Creep item in Creeps)
                    {
                        // Creeps move before towers update, so towers see this frame's creep
                        // positions.
                        item.Update(this, timeDelta);
                    }
                }

                // Mise à jour des Towers
                if (Towers != null)
                {
                    foreach (Tower item in Towers)
                    {
                        // Towers receive the whole creep collection to pick targets from.
                        item.Update(Creeps, gameTime);                        
                    }
                }

                // Mise à jour de la tour selectionnée
                if (towerSelected != null)
                {
                    // The upgrade panel updates only while a tower is selected. Tower removals
                    // queued during this frame are applied right after, outside the tower loop.
                    towerSelection.Update(this);
                }

                // Suppression des Towers en attente de suppression
                Towers.ApplyPendingRemovals();

                // Mise à jour des Rocks
                if (Rocks != null)
                {
                    foreach (Rock item in Rocks)
                    {
                        item.Update(timeDelta);
                    }
                }

                // Mise à jour de la rock selectionnée
                if (rockSelected != null)
                {
                    // Same pattern as towers: the rock panel updates only with a selected rock,
                    // and queued rock removals are applied after the loop.
                    rockSelection.Update(this);
                }

                // Suppression des Rocks en attente de suppression
                Rocks.ApplyPendingRemovals();

                // Mise à jour des bombes
                if (Bombs != null)
                {
                    foreach (Bomb item in Bombs)
                    {
                        item.Update(timeDelta);
                    }
                }

                // Mise à jour de la zone selectionnée
                selectionZone.Update(gameTime);

                // Mise à jour du gestionnaire de construction de défenses
                if (defenseManager != null)
                    defenseManager.Update(this);

                // Mise à jour des nuages
                if (gameOptions.ShowClouds)
                    clouds.Update(gameTime);

                // Mise à jour de la caméra
                camera.Update(gameTime);

                // Mise à jour du collision manager
                CollisionManager.Update(timeDelta);

                // Mise à jour des particles
                particleEffectManager.Update(timeDelta);

                // The dead check and the arrival check are independent tests on each creep.
                // Removals are only queued here and applied after the loop.
                foreach (Creep item in Creeps)
                {
                    // Le creep est mort ?
                    if (!item.Active)
                    {
                        // A killed creep pays its GoldAward twice over: once to the player's gold
                        // and once to the score. A creep worth 15 adds 15 to Gold and 15 to
                        // CreepsDestroyed, and spawns a popup showing 15 at its position.
                        Creeps.QueuePendingRemoval(item);
                        // le Joueur gagne de l'argent
                        mapOptions.Gold += item.GoldAward;
                        score.CreepsDestroyed += item.GoldAward;
                        // Affichage d'un prix
                        GoldAward goldAward = new GoldAward();
                        // InitialPosition and Position start at the creep's position, so the popup
                        // moves from the spot where the creep died.
                        goldAward.InitialPosition = item.Position;
                        goldAward.Position = item.Position;
                        goldAward.Value = item.GoldAward;
                        GoldAwards.Add(goldAward);
                    }

                    // Le creep arrive au point de rendez-vous ?
                    if (item.Velocity == Vector2.Zero)
                    {
                        // A creep with zero velocity is treated as having reached the end point.
                        // It is killed with Die(null, false) and removed without any gold.
                        item.Die(null, false);
                        // Lives drop by the creep's level, clamped at zero. With 3 lives, a
                        // level-5 creep leaves 0 lives, not -2.
                        Creeps.QueuePendingRemoval(item);
                        // Perte de point de vie
                        mapOptions.Lives = (int)MathHelper.Max(mapOptions.Lives - item.Level, 0);
                        if (AudioManager.PlaySounds)
                            AudioManager.PlayCue("vie perdue");
                        // AnimalsLost counts creep levels, not creeps. Two level-3 arrivals add 6,
                        // which costs 1200 points in the final score.
                        score.AnimalsLost += item.Level;
                    }
                }

                // Suppression des Creeps en attente de suppression
                Creeps.ApplyPendingRemovals();

                // Mise à jour des GoldAwards
                foreach (GoldAward item in GoldAwards)
                {
                    item.Update(timeDelta);
                    // A popup is removed once it reports Finish, and the batch removal runs after
                    // the loop.
                    if (item.Finish)
                    {
                        GoldAwards.QueuePendingRemoval(item);
                    }
                }
                GoldAwards.ApplyPendingRemovals();

                // Mise à jour des popups
                messagePopupManager.Update(timeDelta);


                // Runs only until gameIsFinished is set, so only one end box is ever created.
                if (!gameIsFinished)
                {
                    // Lives are checked before the win test. If the last wave ends in the same
                    // frame the lives reach zero, the result is a game over.
                    if (mapOptions.Lives <= 0)
                    {
                        this.currentMode = World.Modes.View;
                        this.currentDisplayType = DisplayTypes.Waves;
                        mbEndResults = new MessageBoxScreen(" Game Over !!!    \n\n Try again", false, true, Color.Red);
                        ScreenManager.AddScreen(mbEndResults, ControllingPlayer);
                        gameIsFinished = true;
                    }
                    else
                    {
                        // Winning needs the wave manager to be empty and no creep left after this
                        // frame's removals. A creep killed or arrived this frame therefore no
                        // longer counts.
                        if (waveManager.IsEmpty && Creeps.Count == 0)
                        {
                            // On gère le score.
                            int finalScore = this.score.CreepsDestroyed + (int)this.score.TimeSaved - this.score.AnimalsLost * 200;

                            // Le score dépend également de la difficulté.
                            switch (gameOptions.Difficulty)
                            {
                                // finalScore = CreepsDestroyed + whole seconds of TimeSaved - 200
                                // per animal lost. For example, 500 + 120 - 400 = 220. Easy scales
                                // this by 0.6 with truncation toward zero, giving 132, and a
                                // negative base such as -300 becomes -180.
                                case Difficulties.Easy:
                                    finalScore = (int)(finalScore * 0.6);
                                    if (finalScore > mapOptionsSaved.ScoreEasyMode)
                                    {
                                        mapOptionsSaved.ScoreEasyMode = finalScore;
                                    }
                                    break;
                                // Normal keeps the base score unchanged and compares it with the
                                // saved normal score.
                                case Difficulties.Normal:
                                    if (finalScore > mapOptionsSaved.ScoreNormalMode)
                                    {
                                        mapOptionsSaved.ScoreNormalMode = finalScore;
                                    }
                                    break;
                                case Difficulties.Expert:
                                    // Expert scales by 1.2, so a base of 250 becomes 300 before it
                                    // is compared with the saved expert score.
                                    finalScore = (int)(finalScore * 1.2);
                                    if (finalScore > mapOptionsSaved.ScoreDifficultMode)
                                    {
                                        mapOptionsSaved.ScoreDifficultMode = finalScore;
                                    }
                                    break;
                            }

                            // Scores are written to the device only when one is present and
                            // connected. Otherwise, the higher score stays only in the in-memory
                            // object.
                            if (ScreenManager.Device != null && ScreenManager.Device.IsConnected)
                            {
                                MapMenuScreen.DoSaveGame(ScreenManager.Device, mapOptionsSaved);
                            }

                            // On gère le passage de continent.

                            GameOption gameOptionFromFile = null;

                            if (ScreenManager.Device != null && ScreenManager.Device.IsConnected)
                            {
                                // With no connected device, gameOptionFromFile stays null, and the
                                // progression block below is skipped entirely.
                                gameOptionFromFile = OptionsMenuScreen.DoLoadOptions(ScreenManager.Device);
                            }
                            // Progress changes only when the continent and map indices loaded from
                            // the device equal those in gameOptions. When they differ, no index is
                            // changed and no options are saved.
                            if (gameOptionFromFile != null && gameOptionFromFile.ContinentIndex == gameOptions.ContinentIndex && gameOptionFromFile.MapIndex == gameOptions.MapIndex)
                            {
                                // Winning at continent index 2, map index 5 marks the whole game
                                // finished and leaves both indices unchanged.
                                if ((gameOptionFromFile.ContinentIndex == World.EndGameContinentIndex) && (gameOptionFromFile.MapIndex == World.EndGameMapIndex))
                                {
                                    gameOptions.GameFinished = true;
                                }
                                else
                                {
                                    // Map indices run from 1 to 5 on each continent. MapIndex 5
                                    // gives 6 % 6 == 0, so the next map is 1 on the next
                                    // continent. MapIndex 3 simply becomes 4 on the same
                                    // continent.
                                    bool newContinent = (gameOptions.MapIndex + 1) % 6 == 0;
                                    gameOptions.MapIndex = newContinent ? 1 : gameOptions.MapIndex + 1;
                                    gameOptions.ContinentIndex = newContinent ? gameOptions.ContinentIndex + 1 : gameOptions.ContinentIndex;
                                }

                                if (ScreenManager.Device != null && ScreenManager.Device.IsConnected)
                                {
                                    // The advanced or finished options are saved to the same
                                    // connected device they were loaded from.
                                    OptionsMenuScreen.DoSaveOptions(ScreenManager.Device, gameOptions);
                                }
                            }

                            // The box shows each part of the formula: the animal line shows the
                            // 200-per-animal penalty, and the coefficient text matches the
                            // multiplier applied above.
                            this.mbEndResults = new MessageBoxScreen(String.Format("You Win !!!\n\nCreeps destroyed: {0}\nTime saved: {1}\nAnimals lost: - {2}\nDifficulty coefficient: *{3}\n\nFinal Score : {4}"
                                , this.score.CreepsDestroyed
                                , (int)this.score.TimeSaved
                                , this.score.AnimalsLost * 200
                                , gameOptions.Difficulty == Difficulties.Easy ? "0.6" : gameOptions.Difficulty == Difficulties.Expert ? "1.2" : "1"
                                , finalScore), false, true, Color.Green);
                            ScreenManager.AddScreen(mbEndResults, ControllingPlayer);
                            // mbEndResults is assigned before this flag is set, so HandleInput can
                            // read it whenever gameIsFinished is true.
                            gameIsFinished = true;
                        }
                    }
                }

                // Mise à jour de la présentation
                presentation.Update(gameTime);
            }

        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // A null InputState is rejected. The keyboard, gamepad and mouse states are then read
            // at the ControllingPlayer index.
            if (input == null)
                throw new ArgumentNullException("input");

            // Recupère les états des périphériques
            this.keyboardState = input.CurrentKeyboardStates[(int)ControllingPlayer];
            // The gamepad state stays local. The keyboard and mouse states are kept in fields.
            GamePadState gamePadState = input.CurrentGamePadStates[(int)ControllingPlayer];            
            this.mouseState = input.CurrentMouseStates[(int)ControllingPlayer];

            // Look up inputs for the active player profile.
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[(int)ControllingPlayer];            

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected || gamePadState.IsButtonDown(Buttons.Start))
            {
                // The pause screen is added on top of this one and receives the same option
                // objects. Pressing Start on the gamepad also pauses the game.
                ScreenManager.AddScreen(new PauseMenuScreen(this.gameOptions, this.mapOptions, this.mapOptionsSaved), ControllingPlayer);
            }
            else
            {
                // After the end box has been added and is no longer active, the screens are
                // replaced by the background and the menu stack, with the map menu on top.
                if (gameIsFinished && !this.mbEndResults.IsActive)
                {
                    // Si on a fini le jeu, on retourne aux menus comme après une pause
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                       new BackgroundScreen(),
                                       new MainMenuScreen(gameOptions),
                                       new ContinentsMenuScreen(gameOptions),
                                       new MapMenuScreen(gameOptions));
                }
                else
                {
                    #region camera

                    // Camera
                    camera.HandleInput(gameTime, input, ControllingPlayer);

                    #endregion

                    #region Mode input

                    // Required as an out argument by the press checks, but its value is not used.
                    PlayerIndex playerIndex;

                    //   -----  NextWave input  -----                
                    if (input.IsNewKeyPress(Keys.V, ControllingPlayer, out playerIndex)
                        || input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                    {
                        // The first V or Y press starts the game, playing a sound only if sounds
                        // are on. Later presses set NextWaveAsked for the wave manager.
                        if (!gameStarted)
                        {
                            if (AudioManager.PlaySounds)
                            AudioManager.PlayCue("clairon alerte");
                            // The "Game started" popup appears at the pixel position of the map's
                            // centre tile.
                            messagePopupManager.AddMessage("Game started", Color.Orange, map.GetMouseCoordinates(new Point(map.Width / 2, map.Height / 2)));
                            gameStarted = true;
                        }
                        else
                        {
                            waveManager.NextWaveAsked = true;
                        }
                    }

                    //   -----  Gestion des modes  -----

                    // View mode
                    if (input.IsNewKeyPress(Keys.D, ControllingPlayer, out playerIndex)
                        || input.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer, out playerIndex))
                    {
                        // Toggles between View and Arsenal. From Upgrade, the same press goes to
                        // View, because any mode other than View maps to View.
                        this.currentMode = this.currentMode == Modes.View ? Modes.Arsenal : Modes.View;
                    }
                    if (input.IsNewKeyPress(Keys.F, ControllingPlayer, out playerIndex)
                        || input.IsNewButtonPress(Buttons.LeftShoulder, ControllingPlayer, out playerIndex))
                    {
                        // Toggles whether the map shows which tiles are passable.
                        map.ShowPassablePoints = !map.ShowPassablePoints;
                    }

                    #endregion

                    #region Arsenal and Upgrade mode input

                    // Si on ne sélectionne pas une définition, on la déslectionne
                    this.towerSelected = null;
                    // Both selections are cleared on every call, so a selection lasts only while
                    // the cursor stays on that defense.
                    this.rockSelected = null;


                    switch (this.currentMode)
                    {
                        // Mode construction de défenses                        
                        case Modes.Upgrade:
                        case Modes.Arsenal:

                            // Upgrade falls through to Arsenal and is reset to Arsenal. It becomes
                            // Upgrade again only if a defense is found under the cursor below.
                            this.currentMode = Modes.Arsenal;

                            // Si c'est une certaine case, on effectue la sélection
                            if (this.currentDefenseType == DefenseTypes.Tower)
                            {
                                foreach (Tower tower in this.Towers)
                                {
                                    // Towers are stored at the centre of their tile. For example,
                                    // a tile whose top-left pixel is (64, 96), with a tile size of
                                    // 32, matches a tower at (80, 112). The comparison uses exact
                                    // float equality.
                                    Vector2 newPosition = new Vector2(map.GetMouseCoordinates(this.SelectedPoint).X + Map.GetTileSize / 2, map.GetMouseCoordinates(this.SelectedPoint).Y + Map.GetTileSize / 2);
                                    // Every tower is deselected first, so at most the matching
                                    // tower is left selected.
                                    tower.IsSelected = false;
                                    if (tower.Position.X == newPosition.X && tower.Position.Y == newPosition.Y)
                                    {
                                        tower.IsSelected = true;
                                        this.towerSelected = tower;
                                        this.currentMode = Modes.Upgrade;
                                    }
                                }
                            }

                            if (this.currentDefenseType == DefenseTypes.Block)
                            {
                                foreach (Rock rock in this.Rocks)
                                {
                                    // Rocks are compared with the tile's top-left pixel, without
                                    // the half-tile offset used for towers.
                                    Vector2 newPosition = map.GetMouseCoordinates(this.SelectedPoint);
                                    // As with towers, only the rock on the cursor tile stays
                                    // selected.
                                    rock.IsSelected = false;
                                    if (rock.Position.X == newPosition.X && rock.Position.Y == newPosition.Y)
                                    {
                                        rock.IsSelected = true;
                                        this.rockSelected = rock;
                                        this.currentMode = Modes.Upgrade;
                                    }
                                }
                            }

                            break;
                    }

                    // Hors mode View, on déplace la zone de sélection
                    if (this.currentMode != Modes.View)
                    {
                        // The selection zone moves in both Arsenal and Upgrade.
                        this.selectionZone.HandleInput(gameTime, input, ControllingPlayer);
                    }

                    // En mode View, on gère la présentation et les vagues
                    if (this.currentMode == Modes.View)
                    {
                        // In View, only the presentation and the wave list receive input.
                        presentation.HandleInput(gameTime, input, ControllingPlayer);
                        waveManager.HandleInput(gameTime, input, ControllingPlayer);
                    }


                    // Gestion des input dans le mode Build
                    if (this.currentMode == Modes.Arsenal)
                    {
                        // In Arsenal, the defense manager receives this World along with the
                        // input, so it can act on the world's state.
                        defenseManager.HandleInput(this, gameTime, input, ControllingPlayer);
                    }

                    // Gestion des input dans le mode Upgrade
                    if (this.currentMode == Modes.Upgrade)
                    {
                        // En fonction du type de défense sélectionné, on teste le mode upgrade
                        if (this.currentDefenseType == DefenseTypes.Tower)
                            this.towerSelection.HandleInput(this, gameTime, input, ControllingPlayer);
                        
                        // For Block, the rock panel handles the upgrade input. A defense type
                        // other than Tower or Block gets no upgrade input here.
                        if (this.currentDefenseType == DefenseTypes.Block)
                            this.rockSelection.HandleInput(this, gameTime, input, ControllingPlayer);
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Draws the gameplay screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Draws in three batches: a camera-transformed alpha-blended batch for the world, an
            // additive camera batch for glowing particles, and an untransformed batch for the
            // interface. Within each batch, later draws appear over earlier ones.
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            // All
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Deferred sorting keeps call order. This places the map first, then the defenses,
            // start points, creeps, warehouse, popups, selection, frame, clouds and particles.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, camera.allMatrix);

            // Dessine la Map
            map.Draw(timeDelta, spriteBatch);

            // Dessine les Towers
            if (Towers != null)
            {
                foreach (Tower tower in Towers)
                {
                    tower.Draw(gameTime, spriteBatch);
                }
            }

            // Dessine les Rocks
            if (Rocks != null)
            {
                foreach (Rock rock in Rocks)
                {
                    rock.Draw(timeDelta, spriteBatch);
                }
            }

            // Dessine les Bombes
            if (Bombs != null)
            {
                foreach (Bomb bombe in Bombs)
                {
                    bombe.Draw(timeDelta, spriteBatch);
                }
            }

            // Dessine les startPoints
            foreach (Point item in Creep.StartPoints)
            {
                // Each start point is centred on its tile and scaled to one tile's width. A
                // 64-pixel-wide texture on a 32-pixel tile gets a scale of 0.5.
                spriteBatch.Draw(this.startPointTexture,
                            map.GetMouseCoordinates(item),
                            null,
                            Color.White,
                            0,
                            new Vector2(this.startPointTexture.Width / 2, this.startPointTexture.Height / 2),
                            (float)Map.GetTileSize / this.startPointTexture.Width,
                            SpriteEffects.None,
                            0);
            }

            // Dessine les Creeps
            if (Creeps != null)
            {
                foreach (Creep creep in Creeps)
                {
                    // Creeps are drawn over the defenses and start points. The warehouse drawn
                    // next is scaled to three tiles wide, and its origin sits three quarters down
                    // the image, so the sprite rises above the end point.
                    creep.Draw(timeDelta, spriteBatch);
                }
            } 

            // Dessine le warehouse
            spriteBatch.Draw(this.warehouseTexture,
                map.GetMouseCoordinates(Creep.EndPoint),
                null,
                Color.White,
                0,
                new Vector2(this.warehouseTexture.Width / 2, (this.warehouseTexture.Height / 2) + (this.warehouseTexture.Height / 4)),
                (float)(Map.GetTileSize * 3) / this.warehouseTexture.Width,
                SpriteEffects.None,
                0);

           // Dessine les goldAwards
            foreach (GoldAward item in GoldAwards)
            {
                item.Draw(timeDelta, spriteBatch);
            }

            // Popups are drawn after the gold awards, so messages appear over them.
            messagePopupManager.Draw(timeDelta, spriteBatch);

            // Dessine la SelectionZone
            if (this.currentMode != Modes.View)
            {
                // The selection zone is hidden in View, matching HandleInput, which moves it only
                // outside View.
                selectionZone.Draw(timeDelta, spriteBatch);
            }            

            //  -----   DefenseManagerMode.Upgrade  -----

            if (this.currentMode == Modes.Upgrade)
            {
                // The range circle and target are drawn only in Upgrade mode with a tower
                // selected.
                if (this.towerSelected != null)
                {
                    this.towerSelection.DrawCercle(this, spriteBatch);
                    this.towerSelection.DrawTarget(this, spriteBatch);
                }
            }


            // The frame is two tiles thick. With a tile size of 20, the top band covers y 0 to 40,
            // the bottom band covers 680 to 720, and the side bands fill the height between them.
            int frameThickness = map.Tile_Size * 2;

            // Dessine les fenêtres du haut et du bas
            spriteBatch.Draw(blankTexture,
                new Rectangle(0, 0, 1000, frameThickness),
                                new Color(Color.Gray, (byte)100));
            // The bands are drawn inside the camera batch, so camera.allMatrix transforms them
            // like the map.
            spriteBatch.Draw(blankTexture,
                new Rectangle(0, 720 - frameThickness, 1000, frameThickness),
                new Color(Color.Gray, (byte)100));
            spriteBatch.Draw(blankTexture,
                new Rectangle(0, frameThickness, frameThickness, 720 - frameThickness * 2),
                new Color(Color.Gray, (byte)100));
            // The right border ends at 1008 rather than 1000, so it reaches a few pixels past
            // the camera width.
            spriteBatch.Draw(blankTexture,
                new Rectangle(1008 - frameThickness, frameThickness, frameThickness, 720 - frameThickness * 2),
                new Color(Color.Gray, (byte)100));

            // Dessine les zones "infranchissables"
            map.DrawUnbridgeablePoints(timeDelta, spriteBatch);

            // Dessine les nuages
            if (gameOptions.ShowClouds)
                clouds.Draw(this, timeDelta, spriteBatch);

            // Dessine les particles
            particleEffectManager.Draw(spriteBatch, SpriteBlendMode.AlphaBlend);

            // The first batch ends so that the additive particles can be drawn with the same
            // camera matrix but additive blending, which brightens what lies beneath them.
            spriteBatch.End();
            spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Immediate, SaveStateMode.None, camera.allMatrix);
            particleEffectManager.Draw(spriteBatch, SpriteBlendMode.Additive);

            spriteBatch.End();
            // Begin without a matrix draws the interface in screen coordinates, unaffected by
            // camera movement or zoom.
            spriteBatch.Begin();

            // The panel background is drawn first, so the mode-specific panels land on top of it.
            presentation.DrawBackGround(spriteBatch);

            // In View, the display frame and either the stats or the wave list are drawn. In
            // Arsenal and Upgrade, the build menu or a selection panel is drawn.
            switch (this.currentMode)
            {                
                case World.Modes.View:
                    presentation.DrawDisplay(this, spriteBatch);

                    switch (this.currentDisplayType)
                    {
                        case DisplayTypes.Stats:
                            presentation.DrawStats(this, spriteBatch);
                            break;

                        case DisplayTypes.Waves:
                            
                            waveManager.Draw(timeDelta, spriteBatch);
                            
                            break;

                        default:
                            break;
                    }

                     
                    break;


                case World.Modes.Arsenal:
                case World.Modes.Upgrade:
                    
                    // The build menu appears only when neither a tower nor a rock is selected.
                    if (this.towerSelected == null && this.rockSelected == null)
                    {
                        defenseManager.Draw(this, gameTime, spriteBatch);
                    }

                    if (this.towerSelected != null)
                    {
                        this.towerSelection.Draw(this, gameTime, spriteBatch);
                    }

                    if (this.rockSelected != null)
                    {
                        this.rockSelection.Draw(this, gameTime, spriteBatch);
                    }
                    break;

                    
            }
            
            // On affiche les informations concernant les différentes vagues à gauche
            if (gameStarted)
            {
                // Wave infos on the left appear only once the game has started.
                waveManager.DrawWaveInfos(timeDelta, spriteBatch);
            }

            // Presentation.Draw comes after the mode panels, so it is drawn over them.
            presentation.Draw(gameTime, spriteBatch);

            if (!gameStarted)
            {
                // Two black copies are drawn first, with origins (1, 1) and (-1, -1), which shift
                // the text one pixel up-left and one pixel down-right. The orange text drawn over
                // them then stands out against the map.
                spriteBatch.DrawString(gameFont16, "Press Y to start", map.GetMouseCoordinates(new Point(map.Width / 2, map.Height / 2)),
                Color.Black, 0, new Vector2(1, 1), 1f, SpriteEffects.None, 1);
                spriteBatch.DrawString(gameFont16, "Press Y to start", map.GetMouseCoordinates(new Point(map.Width / 2, map.Height / 2)),
                Color.Black, 0, new Vector2(-1, -1), 1f, SpriteEffects.None, 1);
                spriteBatch.DrawString(gameFont16, "Press Y to start", map.GetMouseCoordinates(new Point(map.Width / 2, map.Height / 2)),
                Color.Orange);
            }

            spriteBatch.End();
            
            // During a transition, the back buffer is faded by 255 - TransitionAlpha. A fully
            // visible screen (alpha 255) gets no fade.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }


        #endregion
    }
}
