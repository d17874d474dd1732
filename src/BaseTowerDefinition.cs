/*
 * Serializable record of a tower's upgrade descriptor and experience, copied from a BaseTower or
 * given directly; root follows previous links back to the first descriptor.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
[DataContract]
public class BaseTowerDefinition
{
	[DataMember]
	public UpgradeDescriptor descriptor;
	[DataMember]
	public float experience;

	public BaseTowerDefinition(UpgradeDescriptor _descr, float _exp)
	{
		this.descriptor = _descr;
		this.experience = _exp;
	}
	
	public BaseTowerDefinition(BaseTower _tower)
	{
		this.descriptor = _tower.descriptor;
		this.experience = _tower.experience;
	}

	public UpgradeDescriptor root
	{
		get
		{
			UpgradeDescriptor ret = descriptor;
			// Needs a non-null descriptor and a previous chain that ends in null.
			while(ret.previous != null)
			{
				ret = ret.previous;
			}
			return ret;
		}
	}
}
