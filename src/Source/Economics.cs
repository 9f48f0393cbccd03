/*
 * Static balance tables for a four-resource economy. tree, food, crystall and water return the
 * indices 0 to 3, and every per-resource array has four entries in that order. Two-level tables
 * take a row first, then a resource, and row 0 of each cost and generate table is all zeros. The
 * remaining fields are single-row costs or plain integers for timers, outputs and starting
 * amounts.
 */
using UnityEngine;

public class Economics : MonoBehaviour {
	
	public static int tree(){
		return 0;
	}
	
	public static int food(){
		return 1;
	}
	
	public static int crystall(){
		return 2;
	}
	
	public static int water(){
		return 3;
	}

	/// <summary>
	/// The tree entry is 0; the other three resources are 10.
	/// </summary>
	public static int[] generate_time = new int[] {0,10,10,10};


	/// <summary>
	/// Read by the resource indices, row 3 costs 10 tree and 10 crystall; rows 0 and 1 are free.
	/// </summary>
	public static int[][] basebuilding_cost = new int[][] {new int[]{0,0,0,0},new int[]{0,0,0,0},new int[]{5,0,5,0},new int[]{10,0,10,0}};
	/// <summary>
	/// Three rows, one fewer than basebuilding_cost, each giving the same limit to all four
	/// resources: 7, 17, then 37.
	/// </summary>
	public static int[][] basebuilding_limits = new int[][] {new int[]{7,7,7,7},new int[]{17,17,17,17},new int[]{37,37,37,37}};
	
	/// <summary>
	/// Example: row 2 costs 5 tree and 5 crystall, and row 2 of workshop_generate yields 2 tree.
	/// </summary>
	public static int[][] workshop_cost = new int[][] {new int[]{0,0,0,0},new int[]{4,0,4,0},new int[]{5,0,5,0},new int[]{7,0,7,0}};
	public static int[][] workshop_generate = new int[][] {new int[]{0,0,0,0},new int[]{1,0,0,0},new int[]{2,0,0,0},new int[]{3,0,0,0}};
	
	/// <summary>
	/// Canteen and farm share cost and output: tree and water to build, food out.
	/// </summary>
	public static int[][] canteen_cost = new int[][] {new int[]{0,0,0,0},new int[]{5,0,0,5},new int[]{6,0,0,6},new int[]{8,0,0,8}};
	public static int[][] canteen_generate = new int[][] {new int[]{0,0,0,0},new int[]{0,1,0,0},new int[]{0,2,0,0},new int[]{0,3,0,0}};
	
	/// <summary>
	/// Pumphouse and well share these numbers; both output only water, one more per row.
	/// </summary>
	public static int[][] pumphouse_cost = new int[][] {new int[]{0,0,0,0},new int[]{4,0,4,0},new int[]{5,0,5,0},new int[]{7,0,7,0}};
	public static int[][] pumphouse_generate = new int[][] {new int[]{0,0,0,0},new int[]{0,0,0,1},new int[]{0,0,0,2},new int[]{0,0,0,3}};
	
	/// <summary>
	/// Same cost and output as workshop.
	/// </summary>
	public static int[][] sawmill_cost = new int[][] {new int[]{0,0,0,0},new int[]{4,0,4,0},new int[]{5,0,5,0},new int[]{7,0,7,0}};
	public static int[][] sawmill_generate = new int[][] {new int[]{0,0,0,0},new int[]{1,0,0,0},new int[]{2,0,0,0},new int[]{3,0,0,0}};
	
	public static int[][] farm_cost = new int[][] {new int[]{0,0,0,0},new int[]{5,0,0,5},new int[]{6,0,0,6},new int[]{8,0,0,8}};
	public static int[][] farm_generate = new int[][] {new int[]{0,0,0,0},new int[]{0,1,0,0},new int[]{0,2,0,0},new int[]{0,3,0,0}};
	
	
	
	/// <summary>
	/// The mine costs tree alone and yields crystall, 1 to 3 per row.
	/// </summary>
	public static int[][] mine_cost = new int[][] {new int[]{0,0,0,0},new int[]{10,0,0,0},new int[]{12,0,0,0},new int[]{15,0,0,0}};
	public static int[][] mine_generate = new int[][] {new int[]{0,0,0,0},new int[]{0,0,1,0},new int[]{0,0,2,0},new int[]{0,0,3,0}};

	public static int[][] well_cost = new int[][] {new int[]{0,0,0,0},new int[]{4,0,4,0},new int[]{5,0,5,0},new int[]{7,0,7,0}};
	public static int[][] well_generate = new int[][] {new int[]{0,0,0,0},new int[]{0,0,0,1},new int[]{0,0,0,2},new int[]{0,0,0,3}};
	
	
	/// <summary>
	/// Each site group below gives output 5 and collect time 4; only the start amount varies (25,
	/// 60 for neutralwell, 20 for wateracamel).
	/// </summary>
	public static int fishingplace_generate = 5;
	public static int fishingplace_collect_time = 4;
	public static int fishingplace_start_amount = 25;
	
	public static int warehouse_generate = 5;
	public static int warehouse_collect_time = 4;
	public static int warehouse_start_amount = 25;
	
	public static int minelarge_generate = 5;
	public static int minelarge_collect_time = 4;
	public static int minelarge_start_amount = 25;
	
	public static int watertower_generate = 5;
	public static int watertower_collect_time = 4;
	public static int watertower_start_amount = 25;
	
	public static int neutralwell_generate = 5;
	public static int neutralwell_collect_time = 4;
	public static int neutralwell_start_amount = 60;
	
	public static int wateracamel_generate = 5;
	public static int wateracamel_collect_time = 4;
	public static int wateracamel_start_amount = 20;
	
	
	
	/// <summary>
	/// Single-row costs use the same resource order, so jim costs 5 food and 5 water.
	/// </summary>
	public static int[] jim_cost = new int[]{0,5,0,5};
	public static int jim_upgrade_time = 4;
	
	public static int[] griffin_cost = new int[]{0,5,0,5};
	public static int griffin_upgrade_time = 4;
	
	public static int[] treeoflife_cost = new int[]{0,0,3,8};
	public static int treeoflife_upgrade_time = 4;

	
	public static int renewable_generate_time = 5;
	public static int renewable_generate = 2;
	
    public static int[] blocker_monster_cost = new int[]{0,2,4,0};
    public static int[] blocker_bridge_cost = new int[]{12,8,0,0};


	
	/// <summary>
	/// Each lighthouse row asks for a different resource mix, not a larger amount of the same one.
	/// </summary>
	public static int[][] lighthouse_cost = new int[][] {new int[]{0,0,0,0},new int[]{10,10,0,0},new int[]{0,10,0,10},new int[]{0,0,20,0}};

    public static int[] druidsaltar_cost = new int[] { 0, 0, 5, 0 };
    public static int[] stonegiant_cost = new int[] { 0, 10, 0, 10 };
    public static int[] icecube_cost = new int[] { 0, 20, 20, 0 };


    public static int[] egg_cost = new int[] { 0, 5, 0, 5 };
    public static int[] hangrywolf_cost = new int[] { 5, 5, 0, 5 };
    public static int[] nest_cost = new int[] { 5, 5, 5, 5 };
    public static int[] snowball_cost = new int[] { 0, 20, 0, 20 };
    public static int[] mill_cost = new int[] { 15, 20, 20, 20 };
    public static int[] icewaterfall_cost = new int[] { 0, 0, 20, 20 };
    public static int[] airballoon_cost = new int[] { 10, 15, 10, 0 };
    /// <summary>
    /// Pond costs water only, rising 10, 15, 20 by row.
    /// </summary>
    public static int[][] pond_cost = new int[][] {new int[]{0,0,0,0},new int[]{0,0,0,10},new int[]{0,0,0,15},new int[]{0,0,0,20}};
    /// <summary>
    /// Rows 1 to 3 of dam all cost the same 20 food.
    /// </summary>
    public static int[][] dam_cost = new int[][] { new int[] { 0,0,0,0}, new int[] { 0, 20, 0,0 }, new int[] { 0, 20, 0,0 }, new int[] { 0, 20, 0,0 } };


    public static int[] geyser_cost = new int[] { 10, 10, 0, 0 };
    public static int[] roots_cost = new int[] { 0, 0, 10, 12 };
    public static int[] ship_cost = new int[] { 10, 10, 0, 10 };
    public static int[] ogr_cost = new int[] { 0, 8, 12, 0 };


    public static int[] darkcrystall_cost = new int[] { 0, 8, 12, 0 };
    /// <summary>
    /// Row 1 of welllava needs crystall and water; rows 2 and 3 need only 10 water.
    /// </summary>
    public static int[][] welllava_cost = new int[][] { new int[] { 0, 0, 0, 0 }, new int[] { 0, 0, 10, 10 }, new int[] { 0, 0, 0, 10 }, new int[] { 0, 0, 0, 10 } };


    public static int[] chains_cost = new int[] { 0, 10, 0, 0 };
    public static int[] reddragon_cost = new int[] { 0, 5, 10, 0 };


    public static int[] parents_cost = new int[] { 0, 10, 20, 20 };
    public static int[] mortess_cost = new int[] { 10, 10, 5, 0 };
}
