/*
 * Builds mission handles whose children are Sequence or Parallel nodes and checks how InitNodes
 * links them, how finishing a node hands activity on, and how SaveNodes and LoadNode rebuild nodes
 * from registered prefabs. Each test starts on an empty scene from the SceneTest base. The Handle
 * helper gives every handle an empty save list and the load path "Nodes/" before its children are
 * spawned under it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : SceneTest
{
	/// <summary>A handle whose children are named by type and place: "SPS" gives S0 P1 S2.</summary>
	static MissionHandle Handle(string types)
	{
		MissionHandle handle = EngineHost.Spawn<MissionHandle>("Missions", null, h => { h.nodesSave = new List<MissionNodeData>(); h.loadPath = "Nodes/"; });
		for(int i = 0;i < types.Length;i++)
		{
			// The name joins the letter and the index, so "SPPS" gives S0, P1, P2 and S3, and
			// names stay unique even when a type repeats.
			string nodeName = types[i] + i.ToString();
			MissionNode.MissionNodeType type = types[i] == 'S' ? MissionNode.MissionNodeType.Sequence : MissionNode.MissionNodeType.Parallel;
			EngineHost.Spawn<MissionNode>(nodeName, handle.transform, n => { n.nodeName = nodeName; n.type = type; });
		}
		return handle;
	}

	static string[] Next(MissionNode node)
	{
		return node.nextNodes.Select(n => n.nodeName).ToArray();
	}

	[Fact]
	public void InitNodesLinksTheChildrenAndStartsTheFirst()
	{
		MissionHandle handle = Handle("SPPS");
		handle.InitNodes();
		MissionNode[] nodes = handle.nodes;
		// A sequence links to the whole run of parallels after it, each of those parallels links
		// to the following sequence, and the last node links nowhere.
		Assert.Equal(new[] { "P1", "P2" }, Next(nodes[0]));
		Assert.Equal(new[] { "S3" }, Next(nodes[1]));
		Assert.Equal(new[] { "S3" }, Next(nodes[2]));
		Assert.Empty(Next(nodes[3]));
		// After init, only the first node's object name carries the running suffix.
		Assert.Equal(new[] { "S0--Running...", "P1", "P2", "S3" }, nodes.Select(n => n.name));
		Assert.True(nodes[0].isActive);
		Assert.Same(nodes[0], handle.nowTarget);

		// After completion and StartNextNodes, S0 is renamed "S0-Finish" and goes inactive. Both
		// parallels become active, S3 does not, and nowTarget is expected to be P2.
		nodes[0].MissionComplete();
		nodes[0].StartNextNodes();
		Assert.Equal("S0-Finish", nodes[0].name);
		Assert.Equal(new[] { false, true, true, false }, nodes.Select(n => n.isActive));
		Assert.Same(nodes[2], handle.nowTarget);
	}

	[Fact]
	public void InitNodesLinksASequenceToTheNextAloneAndATrailingParallelNowhere()
	{
		MissionHandle sequences = Handle("SS");
		sequences.InitNodes();
		Assert.Equal(new[] { "S1" }, Next(sequences.nodes[0]));

		MissionHandle trailing = Handle("SP");
		trailing.InitNodes();
		Assert.Equal(new[] { "P1" }, Next(trailing.nodes[0]));
		Assert.Empty(Next(trailing.nodes[1]));
	}

	[Fact]
	public void LoadNodeRebuildsTheSavedNodesFromThePrefabs()
	{
		Application.isPlaying = false;
		MissionHandle handle = Handle("SP");
		foreach(string nodeName in new[] { "S0", "P1" })
			Resources.Register("Nodes/" + nodeName, EngineHost.Spawn<MissionNode>("Prefab", null, n => n.nodeName = nodeName).gameObject);
		// The handle is moved to x = 100, but the loaded node is still expected at world position
		// (1, 2, 3).
		handle.transform.position = new Vector3(100, 0, 0);
		MissionNode node = handle.GetComponentsInChildren<MissionNode>()[1];
		node.transform.position = new Vector3(1, 2, 3);
		node.transform.eulerAngles = new Vector3(0, 90, 0);
		node.transform.localScale = new Vector3(2, 2, 2);
		node.isDown = true;
		handle.SaveNodes();
		// These edits come after saving, so the asserts below show that the loaded node takes the
		// saved position, type and isDown rather than these values.
		node.transform.position = Vector3.zero;
		node.type = MissionNode.MissionNodeType.Sequence;
		node.isDown = false;

		handle.LoadNode();
		Assert.Equal(new[] { "S0", "P1" }, handle.nodes.Select(n => n.name));
		// The old child is replaced by a new instance, not reused.
		Assert.DoesNotContain(node, handle.nodes);
		MissionNode loaded = handle.nodes[1];
		Assert.Equal("P1", loaded.nodeName);
		Assert.Equal(new Vector3(1, 2, 3), loaded.transform.position);
		Assert.Equal(new Vector3(0, 90, 0), loaded.transform.eulerAngles);
		Assert.Equal(new Vector3(2, 2, 2), loaded.transform.localScale);
		Assert.Equal(MissionNode.MissionNodeType.Parallel, loaded.type);
		Assert.True(loaded.isDown);
		Assert.Same(handle, loaded.missionHandle);
	}

	[Fact]
	public void LoadNodeWithNothingSavedLeavesTheChildren()
	{
		// SaveNodes is never called, so the save list stays empty and the same child components
		// must survive LoadNode.
		MissionHandle handle = Handle("SP");
		MissionNode[] children = handle.GetComponentsInChildren<MissionNode>();
		handle.LoadNode();
		Assert.Equal(children, handle.GetComponentsInChildren<MissionNode>());
	}
}
