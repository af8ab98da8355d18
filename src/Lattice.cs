/*
 * Holds the serialized state of one grid cell: flags for absence, spawning, hiding and dropped
 * items, its x/y coordinates, and an ordered list of layers that each carry a scene object, a
 * visibility flag and item spawn data. AddLayer(LatticeLayer) and InsertLayer never leave the same
 * layer reference in the list twice. The static helpers treat a null reference as an empty cell,
 * so callers can test any cell without checking for null first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class Lattice {
	[HideInInspector] [SerializeField]  bool m_isNull;	// 砖块是否不存在
	[HideInInspector] [SerializeField]  bool m_isSpawn;	// 砖块是否是生成点
	[HideInInspector] [SerializeField]  LatticeSpawnItemType m_spawnItemType;	// 生成物体的类型
	[HideInInspector] [SerializeField]  bool m_isHide;	// 砖块是否隐藏
	public bool isInPopCompose;	// 砖块是否中弹飞向道具区的过程中
	[HideInInspector] [SerializeField]  bool m_isGetDropItem;	// 砖块是否被丢弃过道具
	
	[HideInInspector] [SerializeField]  bool m_isRandomItem;	// 生成道具是否随机
	
	/// <summary>
	/// Has no SerializeField attribute, so Unity does not save it; an unlock lasts only for this
	/// instance in memory.
	/// </summary>
	bool playerUnlock;	// 玩家解开了格子

	[HideInInspector] [SerializeField]  int m_x;	// 砖块的x坐标
	[HideInInspector] [SerializeField]  int m_y;	// 砖块的y坐标

	[Serializable]
	public class LatticeLayer {
		[HideInInspector] [SerializeField]  GameObject    m_layerObject;	// 层级对象
		[HideInInspector] [SerializeField]  bool          m_isVisible = true;	// 砖块是否可见
		[HideInInspector] [SerializeField]
		ItemSpawnInfo    m_itemSpawnInfo = new ItemSpawnInfo();	// 砖块的道具

		public GameObject layerObject {
			get {
				return m_layerObject;
			}

			set {
				m_layerObject = value;
			}
		}
			
		public bool isVisible {
			get {
				return m_isVisible;
			}
		}

		public ItemSpawnInfo itemSpawnInfo {
			get { 
				return m_itemSpawnInfo;
			}
		}
	}

	[HideInInspector] [SerializeField]
	List<LatticeLayer>    m_latticeLayers = new List<LatticeLayer>();	// 砖块层级

	public bool isNull {
		get {
			return m_isNull;
		}
	}

	public bool isSpawn {
		get {
			return m_isSpawn;
		}
	}

	public LatticeSpawnItemType spawnItemType {
		get { 
			return m_spawnItemType;
		}
	}

	/// <summary>
	/// Once Unlock has run, this returns false whatever m_isHide holds, and no method clears the
	/// unlock again.
	/// </summary>
	public bool isHide {
		get { 
			if (playerUnlock) {
				return false;
			}
			return m_isHide;
		}
	}

	public bool isGetDropItem {
		get {
			return m_isGetDropItem;
		}
	}

	public bool isRandomItem {
		get { 
			return m_isRandomItem;
		}
	}

	public int x {
		get { 
			return m_x;
		}
	}

	public int y {
		get { 
			return m_y;
		}
	}

	public void SetXY(int setX, int setY) {
		m_x = setX;
		m_y = setY;
	}

	public int layerCount {
		get {
			return m_latticeLayers.Count;
		}
	}

	// 拷贝砖块数据
	public void Copy(Lattice copyLattice) {
		m_isNull = copyLattice.isNull;
		m_isSpawn = copyLattice.isSpawn;
		m_spawnItemType = copyLattice.spawnItemType;
		m_isHide = copyLattice.isHide;
		isInPopCompose = copyLattice.isInPopCompose;
		m_isGetDropItem = copyLattice.isGetDropItem;
		
		m_isRandomItem = copyLattice.isRandomItem;
		
		m_x = copyLattice.x;
		m_y = copyLattice.y;
	}
	// 包含层级
	public bool Contains(LatticeLayer conLayer) {
		return m_latticeLayers.Contains(conLayer);
	}

	// 获取层级
	public LatticeLayer GetLayer(int inex) {
		// Only the upper bound is checked: with 3 layers, index 3 gives null, while a negative
		// index throws from the list indexer.
		if (inex < m_latticeLayers.Count) {
			return m_latticeLayers[inex];
		}
		return null;
	}
	// 设置层级
	public void SetLayer(int inex, LatticeLayer setLayer) {
		// An index past the end is ignored rather than appending a new layer.
		if (inex < m_latticeLayers.Count) {
			m_latticeLayers[inex] = setLayer;
		}
	}

	// 获取最后一个层级
	public LatticeLayer GetLastLayer() {
		if (layerCount > 0) {
			return m_latticeLayers[layerCount - 1];
		}
		return null;
	}

	// 添加层级 第一个
	public void AddLayerInFirst() {
		m_latticeLayers.Insert(0, new LatticeLayer());
	}

	// 添加层级 最后一个
	public void AddLayer() {
		m_latticeLayers.Add(new LatticeLayer());
	}

	// 添加层级 最后一个
	public void AddLayer(LatticeLayer addLayer) {
		// LatticeLayer does not override Equals, so Contains compares references here.
		if (! m_latticeLayers.Contains(addLayer)) {
			m_latticeLayers.Add(addLayer);
		}
	}

	// 添加层级 指定下标
	public void InsertLayer(int index, LatticeLayer addLayer) {
		// An existing layer is moved, and the index applies to the list after removal: with
		// [A,B,C], InsertLayer(2, A) gives [B,C,A].
		if (m_latticeLayers.Contains(addLayer)) {
			m_latticeLayers.Remove(addLayer);
		}
		m_latticeLayers.Insert(index, addLayer);
	}

	// 清除层级 指定层级
	public void RemoveLayer(LatticeLayer thisLayer) {
		if (m_latticeLayers.Contains(thisLayer)) {
			m_latticeLayers.Remove(thisLayer);
		}
	}

	// 清除层级 多个指定层级
	public void RemoveRangeLayer(List<LatticeLayer> thisLayers) {
		// Layers that are not in the list are skipped without error.
		for (int a = 0; a < thisLayers.Count; a++) {
			RemoveLayer(thisLayers[a]);
		}
	}

	// 清除层级 第一个
	public void RemoveFirstLayer() {
		if (m_latticeLayers.Count > 0) {
			m_latticeLayers.RemoveAt(0);
		}
	}

	// 清除层级 最后一个
	public void RemoveLastLayer() {
		if (m_latticeLayers.Count > 0) {
			m_latticeLayers.RemoveAt(m_latticeLayers.Count - 1);
		}
	}

	// 清除层级 全部
	public void ClearLayer() {
		m_latticeLayers.Clear();
	}

	// 设置砖块是否为空
	public void SetNull(bool setIsNull) {
		m_isNull = setIsNull;
	}
	// 设置砖块解锁
	public void Unlock() {
		playerUnlock = true;
	}

	/// <summary>
	/// Counts a hidden cell as empty, while isOnlyNull below ignores hiding and checks only the
	/// null reference and the absence flag.
	/// </summary>
	public static bool IsNull(Lattice thisLattice) {
		if (thisLattice == null) {
			return true;
		}
		if (thisLattice.isNull || thisLattice.isHide) {
			return true;
		}
		return false;
	}

	public static bool isOnlyNull(Lattice thisLattice) {
		if (thisLattice == null) {
			return true;
		}
		if (thisLattice.isNull) {
			return true;
		}
		return false;
	}
}
