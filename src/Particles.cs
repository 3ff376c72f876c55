using ProjectMercury;

namespace TerTD
{
    /// <summary>
    /// The particle effects the game triggers: smoke where a block is built, fire at torches.
    /// </summary>
    public static class Particles
    {
        public static ParticleEffect smoke = new ParticleEffect();
        public static ParticleEffect fire = new ParticleEffect();
    }
}
