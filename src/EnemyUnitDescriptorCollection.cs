/*
 * Reads one world's descriptor list once on construction; GetDescriptor returns the first match by
 * type, or null.
 */
using System.Collections.Generic;
using System.Linq;

internal class EnemyUnitDescriptorCollection
{
    private List<EnemyUnitDescriptor> descriptors;

    public EnemyUnitDescriptorCollection()
    {
        descriptors = EnemyUnitsParser.Read(WorldTypes.FirstBlood);
    }

    public EnemyUnitDescriptor GetDescriptor(EnemyType type)
    {
        return descriptors.AsEnumerable().FirstOrDefault(a => a.type == type);
    }
}
