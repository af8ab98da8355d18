using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A grid of lattices stored row by row (index x + y * xCount); y grows upwards.
/// </summary>
[Serializable]
public class LatticeMatrix {
	[HideInInspector] [SerializeField]  int m_xCount;	// columns
	[HideInInspector] [SerializeField]  int m_yCount;	// rows
	[HideInInspector] [SerializeField]
	List<Lattice> m_lattices = new List<Lattice>();	// lattices in row order

	public int xCount {
		get {
			return m_xCount;
		}
	}

	public int yCount {
		get {
			return m_yCount;
		}
	}

	// Fills the grid with new lattices that know their coordinates.
	public void CreateLattices(int setXCount, int setYCount) {
		m_xCount = setXCount;
		m_yCount = setYCount;
		m_lattices = new List<Lattice>();
		for (int y = 0; y < m_yCount; y++) {
			for (int x = 0; x < m_xCount; x++) {
				Lattice newLattice = new Lattice();
				newLattice.SetXY(x, y);
				m_lattices.Add(newLattice);
			}
		}
	}

	// Null outside the grid.
	public Lattice GetLattice(int x, int y) {
		if (x < 0 || y < 0 || x >= m_xCount || y >= m_yCount) {
			return null;
		}
		int index = x + y * m_xCount;
		if (index < m_lattices.Count) {
			return m_lattices[index];
		}
		return null;
	}

	// The neighbour in a direction; null outside the grid.
	public Lattice GetLattice(int x, int y, LatticeMatrixDirection direction) {
		switch (direction) {
			case LatticeMatrixDirection.Up:
			return GetLattice(x, y + 1);
			case LatticeMatrixDirection.Down:
			return GetLattice(x, y - 1);
			case LatticeMatrixDirection.Left:
			return GetLattice(x - 1, y);
			case LatticeMatrixDirection.Right:
			return GetLattice(x + 1, y);
			case LatticeMatrixDirection.UpLeft:
			return GetLattice(x - 1, y + 1);
			case LatticeMatrixDirection.UpRight:
			return GetLattice(x + 1, y + 1);
			case LatticeMatrixDirection.DownLeft:
			return GetLattice(x - 1, y - 1);
			case LatticeMatrixDirection.DownRight:
			return GetLattice(x + 1, y - 1);
		}
		return null;
	}

	// The neighbour of a lattice, by its coordinates; null for a null lattice.
	public Lattice GetLattice(Lattice thisLattice, LatticeMatrixDirection direction) {
		if (thisLattice == null) {
			return null;
		}
		return GetLattice(thisLattice.x, thisLattice.y, direction);
	}

	// Stores the reference (null allowed); ignored outside the grid.
	public void SetLattice(int x, int y, Lattice setLattice) {
		if (x < 0 || y < 0 || x >= m_xCount || y >= m_yCount) {
			return;
		}
		int index = x + y * m_xCount;
		if (index < m_lattices.Count) {
			m_lattices[index] = setLattice;
		}
	}

	// All eight neighbours.
	public List<Lattice> GetSideLattice(int x, int y) {
		return GetSideLattice(x, y, false);
	}

	// A new list of the neighbours inside the grid: the four sides, or all eight.
	public List<Lattice> GetSideLattice(int x, int y, bool isQuartet) {
		List<Lattice> sideLattices = new List<Lattice>();
		AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.Up));
		AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.Down));
		AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.Left));
		AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.Right));
		if (!isQuartet) {
			AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.UpLeft));
			AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.UpRight));
			AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.DownLeft));
			AddSideLattice(sideLattices, GetLattice(x, y, LatticeMatrixDirection.DownRight));
		}
		return sideLattices;
	}

	void AddSideLattice(List<Lattice> sideLattices, Lattice sideLattice) {
		if (sideLattice != null) {
			sideLattices.Add(sideLattice);
		}
	}
}
