using System;

namespace Game
{
    
    /// <summary>
    /// Pooled particle helpers: the ship and gravity pools in GameState are rings of 256 slots that
    /// are overwritten in turn and never grown.
    /// </summary>
    class ParticleUtil
    {
        private static readonly Random random;

        static ParticleUtil()
        {
            // Set things up
            random = new Random();
        }

        /// <summary>
        /// Advances a ship particle one step per call while it still has ticks; a null particle or
        /// one at zero ticks is left as is.
        /// </summary>
        public static void ProcessShipParticle(ShipParticle particle)
        {
            // Verify init
            if (particle == null)
                return;

            // Work out if timer has elapsed
            if (particle.ticks <= 0)
                return;

            // Work out movement
	        switch (particle.dir)
            {
                // Directions run clockwise from 0 (y decreasing) in eighths, odd values moving
                // diagonally; any value above 7 leaves the position unchanged but still spends a
                // tick.
                case 0:
                    particle.y--;
                    break;

                case 1:
                    particle.x++;
                    particle.y--;
                    break;

                case 2:
                    particle.x++;
                    break;

                case 3:
                    particle.x++;
                    particle.y++;
                    break;

                case 4:
                    particle.y++;
                    break;

                case 5:
                    particle.x--;
                    particle.y++;
                    break;

                case 6:
                    particle.x--;
                    break;

                case 7:
                    particle.x--;
                    particle.y--;
                    break;
            }

            // Reduce life by 1 tick
            particle.ticks--;
        }

        /// <summary>
        /// Writes into the next ring slot, reusing its object when one exists, so the 257th
        /// emission overwrites the first even if it is still alive.
        /// </summary>
        public static void EmitShipParticle(byte dir, int x, int z, int ticks, short colour)
        {
            // Recycle empty particle if present or create a new one if not
            if (GameState.shipParticles[GameState.lastShipParticle] == null)
            {
                GameState.shipParticles[GameState.lastShipParticle] = new ShipParticle(dir, x, z, ticks, colour);
            }
            else
            {
                GameState.shipParticles[GameState.lastShipParticle].Initialise(dir, x, z, ticks, colour);
            }

            // Fast-forward pointer to next available slot
            GameState.lastShipParticle++;
            // The wrap at 256 has to match the pool array length, or emission indexes past the
            // end.
            if (GameState.lastShipParticle >= 256)
                GameState.lastShipParticle = 0;
        }

        public static void EmitGravityParticle(int x, int z, float vx, float vz, int ticks, short type)
        {
            // Recycle empty particle if present or create a new one if not
            if (GameState.gravityParticles[GameState.lastGravityParticle] == null)
            {
                GameState.gravityParticles[GameState.lastGravityParticle] = new GravityParticle(x, z, vx, vz, ticks, type);
            }
            else
            {
                GameState.gravityParticles[GameState.lastGravityParticle].Initialise(x, z, vx, vz, ticks, type);
            }

            // Fast-forward pointer to next available slot
            GameState.lastGravityParticle++;
            if (GameState.lastGravityParticle >= 256)
                GameState.lastGravityParticle = 0;
        }

        /// <summary>
        /// Emits 2 * radius + 1 gravity particles along one random line through the origin, all
        /// sharing a single drift; with a radius of 0 it emits one particle.
        /// </summary>
        public static void EmitCoronaParticle(int radius, int ticks, short type)
        {
            // Produce a random coronal line of the right size
            // Produce a random direction to work from
            int theta = random.Next(360);

            // Produce basic vx and vz vectors for the wind
            float windX = (random.Next(20) - 10) / 40f;
            // random.Next(20) gives 0..19, so each drift component is in -0.25..0.225, as in (0 -
            // 10) / 40 = -0.25.
            float windZ = (random.Next(20) - 10) / 40f;

            // Step a particle along the angle by steps from radius down to -radius (coords)
            for (int m = radius; m >= -radius; m--)
            {
                int x = (int) (Math.Cos(theta * Constant.DEGREES_TO_RADIANS) * m);
                // z is halved, which flattens the line into an ellipse. At theta 90 and m 10, z = 5.
                int z = (int) (Math.Sin(theta * Constant.DEGREES_TO_RADIANS) * m * 0.5f);

                // Apply a particle for this step of the line
                EmitGravityParticle(x, z, windX, windZ, ticks, type);
            }
        }

        /// <summary>
        /// Expires every pooled particle by zeroing its ticks while leaving the objects and the
        /// ring pointers in place for reuse.
        /// </summary>
        public static void ClearParticles()
        {
            // Remove any ship particles from the active pool
            foreach (ShipParticle p in GameState.shipParticles)
            {
                if (p != null)
                    p.ticks = 0;
            }

            // Remove any gravity particles from the active pool
            foreach (GravityParticle p in GameState.gravityParticles)
            {
                if (p != null)
                    p.ticks = 0;
            }
        }
    }
}
