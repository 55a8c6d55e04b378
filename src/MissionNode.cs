/*
 * Defines a mission node and its saved form; a node that starts marks itself active, adds a
 * running suffix to its name and becomes its handle's current target, and subclasses override the
 * virtual steps.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MissionNodeData{
	public string name;
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	public bool bol;
	public MissionNode.MissionNodeType type;
}

public class MissionNode : MonoBehaviour {
	public enum MissionNodeType {
		Sequence,
		Parallel
	}
	public bool isActive;
	public MissionNodeType type;
	public MissionHandle missionHandle;
	public bool isDown;
	public string nodeName = string.Empty;
	public List<MissionNode> nextNodes = new List<MissionNode>();
	public void RecordData()
	{

	}

	public virtual void MissionInit()
	{
		name = nodeName;
	}
	public virtual void MissionStart()
	{
		isActive = true;
		name = nodeName + "--Running...";
		// Without an assigned handle, the node looks for one on its parent object.
		if(missionHandle == null)
			missionHandle = transform.parent.GetComponent<MissionHandle>();
		missionHandle.nowTarget = this;
	}
    public virtual void MissionComplete()
	{
		name = nodeName + "-Finish";
		isActive = false;
	}

	public virtual void MissionFail()
	{
	}

    /// <summary>
    /// Starts every linked node, so the Parallels after a Sequence all start together.
    /// </summary>
    public void StartNextNodes()
    {
        for (int i = 0; i < nextNodes.Count; i++)
        {
            nextNodes[i].MissionStart();
        }
    }
}
