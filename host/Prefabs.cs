// The prefabs the scenes and the game copy: hammers, balls, the cart, worlds, hill tops, slopes and the prize
// screen's crates and present. Art is a blank placeholder sprite.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    static class Prefabs
    {
        /// <summary>
        /// The order sets each hammer's index, which Hammer(i) and HammerId(i) both read; there are
        /// 12 names.
        /// </summary>
        static readonly string[] HammerNames =
            { "Classic", "Mallet", "Sledge", "Gavel", "Pickaxe", "Axe", "Anchor", "Club", "Pan", "Lollipop", "Trophy", "Flame" };

        public static int HammerCount { get { return HammerNames.Length; } }
        /// <summary>
        /// For example, HammerId(2) is "hammer.sledge".
        /// </summary>
        public static string HammerId(int i) { return "hammer." + HammerNames[i].ToLowerInvariant(); }

        /// <summary>The head (centerPoint) hangs below the pivot; its x is the swing value the speed curve reads.</summary>
        public static GameObject Hammer(int i)
        {
            return Engine.Prefab(() =>
            {
                string name = HammerNames[i];
                GameObject go = Obj(name + "Hammer");
                Hammer hammer = go.Add<Hammer>();
                hammer.productId = HammerId(i);
                hammer.bar = Obj("ChargeBar", go, -0.6f, 0.5f).transform;
                // The head's x grows by 0.04 per index, from 1.0 for Classic to 1.44 for Flame, so
                // each hammer gives the speed curve a different swing value.
                hammer.centerPoint = Obj("Head", go, 1.0f + 0.04f * i, -2.7f).transform;
                hammer.trail = go.Add<MeleeWeaponTrail>();
                // Hit particles start inactive, while trail particles start active.
                hammer.hitParticles = Particles(go, "HitParticles", false);
                hammer.trailParticles = Particles(go, "TrailParticles");
                hammer.hitSound = Clip("hit" + name, 0.4f);
                hammer.flourishSound = Clip("flourish" + name, 1.2f);
                // The body sprite is named after the hammer, such as "ClassicHammer", and is 1.2
                // wide and 3 tall.
                SpriteRenderer body = Sprite(Obj("Body", go, 0.5f, -1.3f), name + "Hammer", 1.2f, 3f);
                hammer.renderers = new Renderer[] { body };
                // Only Flame gets EffectHammerDarken with its flame particles and glow layer;
                // every other hammer gets a plain HammerDarken on the same body renderer.
                if (name == "Flame")
                {
                    EffectHammerDarken effect = go.Add<EffectHammerDarken>();
                    effect.hammer = body;
                    effect.particles = new[] { Particles(go, "Flames") };
                    effect.layers = new[] { Sprite(Obj("Glow", go, 1.2f, -2.7f), "FlameGlow") };
                }
                else
                {
                    go.Add<HammerDarken>().hammer = body;
                }
                return go;
            });
        }

        /// <summary>Radii are ones Slope keeps a normalised curve for.</summary>
        public static GameObject Ball(BallType type)
        {
            return Engine.Prefab(() =>
            {
                // Light is 0.4, Medium 0.65, and any other type falls to 0.9.
                float radius = type == BallType.Light ? 0.4f : type == BallType.Medium ? 0.65f : 0.9f;
                GameObject go = Obj(type + "Ball");
                Ball ball = go.Add<Ball>();
                ball.type = type;
                ball.radius = radius;
                // Lighter balls get a larger displacement factor: 0.5, 0.4, then 0.3.
                ball.displacementFactor = type == BallType.Light ? 0.5f : type == BallType.Medium ? 0.4f : 0.3f;
                ball.anim = Anim(go);
                GameObject roll = Obj("Roll", go);
                ball.rollObject = roll.transform;
                // The ball sprite sits on the Roll child that rollObject points to, with a
                // diameter of twice the radius; the face is a separate child of the ball.
                ball.spriteElements = new[] { Sprite(roll, type + "Ball", 2 * radius, 2 * radius), Sprite(Obj("Face", go), "BallFace") };
                // The collider is a square as wide as the ball's diameter, for example 1.3 for a
                // Medium ball.
                Collider(go, 2 * radius, 2 * radius);
                return go;
            });
        }

        public static GameObject Cart()
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj("Cart");
                Cart cart = go.Add<Cart>();
                // The sprite and animator go on the Model child, not on the root that holds Cart
                // and the collider.
                cart.cart = Obj("Model", go);
                Sprite(cart.cart, "Cart", 1.6f, 1.2f);
                cart.cartAnimator = Anim(cart.cart);
                // The coins start hidden, 0.5 above the cart.
                cart.coins = Obj("Coins", go, 0f, 0.5f, false);
                FireCoins fire = cart.coins.Add<FireCoins>();
                fire.particlesL = Particles(cart.coins, "Left");
                fire.particlesR = Particles(cart.coins, "Right");
                // Adds two timed events to the coins animator: FireLeft at 0.1, then FireRight at
                // 0.25.
                Anim(cart.coins).events.AddRange(new[] { (0.1f, "FireLeft"), (0.25f, "FireRight") });
                // Smoke, chips and damage all start inactive.
                cart.smoke = Obj("Smoke", go, 0f, 0f, false);
                cart.chips = Obj("Chips", go, 0f, 0f, false);
                cart.damage = Obj("Damage", go, 0f, 0f, false);
                cart.mainCollider = Collider(go, 1.6f, 1.2f);
                // addheight rises from 0 to 1 at the halfway point and falls back to 0 at the end.
                cart.addheight = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
                return go;
            });
        }

        public static GameObject Coin()
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj("Coin");
                Sprite(go, "Coin", 0.4f, 0.4f);
                go.Add<Rigidbody2D>();
                return go;
            });
        }

        /// <summary>
        /// Lays count sprites width apart, starting at x = -12; hills with width 8 and count 4 land
        /// at -12, -4, 4 and 12. Each child is named like "Hill0", and its sprite like
        /// "World1Hill".
        /// </summary>
        static Layer Layer(GameObject world, string name, float rate, TileType type, int count, float width, float y)
        {
            var layer = new Layer { rate = rate, type = type, sprites = new List<SpriteRenderer>() };
            for (int i = 0; i < count; i++)
                layer.sprites.Add(Sprite(Obj(name + i, world, -12f + width * i, y), world.name + name, width, 3f));
            return layer;
        }

        /// <summary>The parallax map of world n: four foreground hills, far mountains and drifting clouds.</summary>
        public static GameObject World(int n)
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj("World" + n);
                ParallaxScroller scroller = go.Add<ParallaxScroller>();
                scroller.lerpCurve = Ease();
                Layer hills = Layer(go, "Hill", 1f, TileType.Seamless, 4, 8f, -5.5f);
                // Each hill sprite gets a ToggleHill that uses it as its small hill, with a
                // Villagers child 1 above it.
                scroller.foregroundHills = hills.sprites.ConvertAll(sprite =>
                {
                    ToggleHill toggle = sprite.gameObject.Add<ToggleHill>();
                    toggle.smallHill = sprite;
                    toggle.smallHillElements = Obj("Villagers", sprite.gameObject, 0f, 1f);
                    return toggle;
                }).ToArray();
                // Hills scroll at rate 1, and mountains at 0.5 as a grouped layer; clouds are kept
                // apart as a constant layer at 0.3.
                scroller.parallaxLayers = new List<Layer> { hills, Layer(go, "Mountain", 0.5f, TileType.Grouped, 3, 10f, -1f) };
                scroller.constantLayers = new List<Layer> { Layer(go, "Cloud", 0.3f, TileType.Spaced, 3, 4f, 4.5f) };
                return go;
            });
        }

        public static GameObject HillTops(string slope, int world)
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj("Hill" + slope + "-World" + world);
                // The four tops share the hills' x positions (-12, -4, 4, 12) and start inactive,
                // 2 above the hills' y.
                go.Add<HillTops>().tops = Many(4, i =>
                {
                    GameObject top = Obj("Top" + i, go, -12f + 8f * i, -3.5f, false);
                    Sprite(top, "HillTop", 3f, 2f);
                    return top;
                });
                return go;
            });
        }

        /// <summary>The ground the balls roll on: from the castle (t = 0, left) up to where balls start (t = 1, right).</summary>
        public static Slope Slope(string name, float rise)
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj(name);
                // Seven points make two cubic curves for BezierSpline (1 + 3 × 2). rise lifts only
                // the right curve's last three points, by 0.3, 0.6 and 1 times rise: with rise 2
                // the end sits at (11.5, 3).
                go.Add<BezierSpline>().points = new[]
                {
                    new Vector3(-11f, -4.6f), new Vector3(-7f, -4.5f), new Vector3(-4f, -4.1f), new Vector3(-1f, -3.3f),
                    new Vector3(2f, -2.5f + 0.3f * rise), new Vector3(6f, -1.2f + 0.6f * rise), new Vector3(11.5f, 1f + rise)
                };
                Slope slope = go.Add<Slope>();
                slope.velocityScale = 0.05f;
                slope.fallVelScale = 1f;
                return slope;
            });
        }

        /// <summary>Three crates to choose from, away from the game's own objects, seen by the 3D camera.</summary>
        public static GameObject Crates()
        {
            return Engine.Prefab(() =>
            {
                // The chooser's handler holds its animator and the three crates; each crate points
                // back to the handler.
                GameObject go = Obj("CrateChooser", null, 100f, 0f);
                CrateHandler handler = go.Add<CrateHandler>();
                handler.animator = Anim(go);
                handler.crates = Many(3, i =>
                {
                    // The crates sit 3 apart, at local x -3, 0 and 3, with crateNum 0 to 2.
                    GameObject box = Obj("Crate" + i, go, -3f + 3f * i, 0f);
                    Crate crate = box.Add<Crate>();
                    crate.anim = Anim(box);
                    crate.handler = handler;
                    crate.crateNum = i;
                    // Each crate has three damage states, and only Damage0 starts active.
                    crate.states = Many(3, k => Obj("Damage" + k, box, 0f, 0f, k == 0));
                    crate.chips = Particles(box, "Chips");
                    Collider(box, 2f, 2f);
                    return crate;
                });
                return go;
            });
        }

        public static GameObject Present()
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj("Present", null, 0f, 1f);
                // ui stays unset until Setup is called; the 2 by 2 collider gives a tap something
                // to hit.
                go.Add<PresentHandler>();
                Sprite(go, "Present", 2f, 2f);
                Collider(go, 2f, 2f);
                return go;
            });
        }

        public static GameObject Powerup(string name)
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj(name);
                Sprite(go, name, 0.8f, 0.8f);
                // Any name gets the same slowmoPrize component; only the sprite name differs.
                go.Add<slowmoPrize>();
                return go;
            });
        }

        public static GameObject Hand()
        {
            return Engine.Prefab(() =>
            {
                GameObject go = Obj("TutorialHand");
                Sprite(go, "Hand", 1f, 1f);
                Anim(go);
                return go;
            });
        }
    }
}
