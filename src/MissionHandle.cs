/*
 * Manages the mission nodes beneath this object: InitNodes links them by type and starts the
 * first, while SaveNodes stores them into nodesSave and LoadNode rebuilds them from Resources
 * prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionHandle : MonoBehaviour {
	public List<MissionNodeData> nodesSave;

	public MissionNode[] nodes;

	public MissionNode nowTarget;

	public string loadPath = string.Empty;

	public void InitNodes()
	{
		nodes = transform.GetComponentsInChildren<MissionNode>();
		for(int i = 0;i < nodes.Length;i++)
		{
            nodes[i].nextNodes.Clear();
            // A Sequence links to the next Sequence directly, or to the run of Parallels after it:
            // for S P P S, the first S links to both Ps, each P links to the last S, and that S
            // links to nothing.
            if (nodes[i].type == MissionNode.MissionNodeType.Sequence && i + 1 < nodes.Length) {
				for(int j = i+1;j < nodes.Length;j++)
				{
					if(nodes[j].type == MissionNode.MissionNodeType.Sequence)
					{
						nodes[i].nextNodes.Add(nodes[j]);
						break;
					}
					if(nodes[j].type == MissionNode.MissionNodeType.Parallel)
					{
                        nodes[i].nextNodes.Add(nodes[j]);
						// Stops at the array end or before a Sequence, so a Sequence after the
						// Parallels is reached only through them.
						if(j + 1 >= nodes.Length)
							break;
						if(nodes[j+1].type == MissionNode.MissionNodeType.Sequence)
						{
							break;
						}
					}
				}
			}
			if(nodes[i].type == MissionNode.MissionNodeType.Parallel && i + 1 < nodes.Length)
			{
				for(int j = i+1;j < nodes.Length;j++)
				{
					if(nodes[j].type == MissionNode.MissionNodeType.Sequence)
					{
                        nodes[i].nextNodes.Add(nodes[j]);
						break;
					}
				}
			}
		}
		// Every node is initialised before the first one starts; an empty hierarchy makes nodes[0]
		// throw.
		for(int i = 0;i < nodes.Length;i++)
		{
			nodes[i].MissionInit();
		}
		nodes[0].MissionStart();
	}

	[ContextMenu("加载节点")]
	public void LoadNode () {
		// An empty save leaves the existing nodes untouched.
		if(nodesSave.Count == 0)
			return;

		nodes = transform.GetComponentsInChildren<MissionNode>();
		for(int i = 0;i < nodes.Length;i++)
		{
			if(Application.isPlaying)
				Destroy(nodes[i].gameObject);
			else
				DestroyImmediate(nodes[i].gameObject);
		}

		for(int i = 0;i < nodesSave.Count;i++)
		{
			// Each prefab is loaded from loadPath plus the saved name and must carry a
			// MissionNode.
			GameObject obj = Instantiate(Resources.Load(loadPath+nodesSave[i].name)) as GameObject;
			obj.transform.position = nodesSave[i].position;
			obj.transform.eulerAngles = nodesSave[i].angle;
			obj.GetComponent<MissionNode>().type = nodesSave[i].type;
			obj.transform.parent = transform;
			// Set after re-parenting, which keeps world scale, so the saved local scale stays as saved.
			obj.transform.localScale = nodesSave[i].scale;
			obj.GetComponent<MissionNode>().missionHandle = this;
			obj.GetComponent<MissionNode>().isDown = nodesSave[i].bol;
			obj.name = nodesSave[i].name;
		}

		nodes = transform.GetComponentsInChildren<MissionNode>();
	}
	[ContextMenu("保存节点")]
	public void SaveNodes()
	{
		nodes = transform.GetComponentsInChildren<MissionNode>();
		nodesSave.Clear();
		for(int i = 0;i < nodes.Length;i++)
		{
			MissionNodeData missionData = new MissionNodeData();
			// nodeName is stored rather than the object name, which MissionStart and
			// MissionComplete change by adding suffixes.
			missionData.name = nodes[i].nodeName;
			missionData.position = nodes[i].transform.position;
			missionData.angle = nodes[i].transform.eulerAngles;
			missionData.scale = nodes[i].transform.localScale;
			missionData.type = nodes[i].type;
			missionData.bol = nodes[i].isDown;
			nodesSave.Add(missionData);
		}
	}
}
