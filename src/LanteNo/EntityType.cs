/*
 * Declares the EntityType enum, which has one member, DEFAULT_ENTITY_TYPE.
 */
namespace LanteNo
{
    public enum EntityType
    {
        DEFAULT_ENTITY_TYPE
    }
}
