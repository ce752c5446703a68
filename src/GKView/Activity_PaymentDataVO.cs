/*
 * Combines an ActivityVO with demand rows, reward ids and alliance points, and derives view values
 * when they are read. Reward ids are resolved through GDSManager into int[][] reward lists on
 * every property read; nothing is cached. The constructor does not create reward or order_reward,
 * so both must be assigned before the reward properties are read.
 */
using System;
using System.Collections.Generic;
using WelveLia;
using SELSAVIO.I18N;
using UnityEngine;
namespace GKView {
	public class Activity_PaymentDataVO {
		public ActivityVO info;
		public List<Activity_PaymentDemandVO> demande;
		public List<int> reward;
		public List<int> order_reward;
		public List<Activity_PaymentAlliancePointVO> alliance_points;
		public Int64 id;

		public Activity_PaymentDataVO () {
			info = new ActivityVO ();
			demande = new List<Activity_PaymentDemandVO> ();
			alliance_points = new List<Activity_PaymentAlliancePointVO> ();
		}

		public int left_time {
			get {
				return info.end_left_time;
			}
		}

		/// <summary>
		/// Counts requirement thresholds strictly below event_point. For example, thresholds [100,
		/// 300, 600] with 300 points give 1, since 300 is not below 300.
		/// </summary>
		public int phase {
			get {
				int count = 0;
				foreach (var point in info.requirement) {
					if (point < info.event_point) {
						count++;
					}
				}
				return count;
			}
		}

		public List<int[][]> rewardGDSList {
			get {
				var tmp = new List<int[][]> ();
				foreach (var rewardid in reward) {
					var rewardGds = GDSManager.Instance.getRewardGDSVO (rewardid);
					tmp.Add (rewardGds.getRewardList ());
				}
				return tmp;
			}
		}

		public int rewardTotal {
			get {
				var total = 0;
				foreach (var rewardid in reward) {
					var rewardGds = GDSManager.Instance.getRewardGDSVO (rewardid);
					total += rewardGds.getRewardList ().Length;
				}
				return total;
			}
		}

		/// <summary>
		/// Reads the first ranking reward id, so an empty order_reward list throws.
		/// </summary>
		public ActivityRewardGDSVO orderReward {
			get {
				return GDSManager.Instance.getRewardGDSVO (order_reward [0]);
			}
		}

		/// <summary>
		/// Builds one entry per ranking reward id, each with a rank label. Indices 0 to 9 give "1"
		/// to "10", 10 gives "11~25", 11 gives "26~40", 12 gives "41~70" and 13 gives "71~100". Any
		/// later index falls back to its own position, e.g. index 14 gives "15".
		/// </summary>
		public List<Activity_PaymentRewardViewVO> order_view_rewards {
			get {
				var list = new List<Activity_PaymentRewardViewVO> ();
				for (var i = 0; i < order_reward.Count; i++) {
					var number = (i + 1).ToString ();
					if (i == 10) {
						number = "11~25";
					} else if (i == 11) {
						number = "26~40";
					} else if (i == 12) {
						number = "41~70";
					}else if (i==13){
						number="71~100";
					}
					list.Add (new Activity_PaymentRewardViewVO { 
						rewards = GDSManager.Instance.getRewardGDSVO (order_reward [i]).getRewardList (),
						notice = number
					});
				}
				return list;
			}
		}
	}
}
