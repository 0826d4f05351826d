/*
 * Bitmap texture with its dimensions and a buffer type set at construction; animated and
 * secondFrame are not set by the constructor, so they stay false and null until assigned.
 */
namespace Game
{
    class Texture
    {
        public bool    animated;
        public byte    width;
        public byte    height;
        public byte    bufferType;
        public short[,] bitmap;
        public short[,] secondFrame;

        public Texture(short[,] bitmap, byte width, byte height, byte bufferType)
        {
            this.bitmap     = bitmap;
            this.width      = width;
            this.height     = height;
            this.bufferType = bufferType;
        }
    }
}
