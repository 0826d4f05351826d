/*
 * Immutable record of one drawn column slice: its distance, the texture column and texture it
 * samples, and its height, all fixed at construction.
 */
namespace Game
{
    public readonly struct BufferedShard
    {
        public BufferedShard(int distance, int textureX, int textureId, int height)
        {
            Distance  = distance;
            TextureX  = textureX;
            TextureId = textureId;
            Height    = height;
        }

        public int Distance  { get; }
        public int TextureX  { get; }
        public int TextureId { get; }
        public int Height    { get; }
    }
}
