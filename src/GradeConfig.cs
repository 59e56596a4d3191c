/*
 * Turns a total experience amount into a level, a grade name and a progress fraction. Rows are
 * used in list order, and row i's needExp is the experience needed to move from row i-1 to row i;
 * these lookups never read row 0's needExp.
 */
using System.Collections.Generic;
using UnityEngine;

public class GradeConfig {

    public class GradeStruct {
        public int id;
        public int level;
        public int needExp;
        public string name;

        public GradeStruct() { }
    }

    List<GradeStruct> configs = new List<GradeStruct>();

    public GradeConfig() {
    }

    public void Clear() {
        configs.Clear();
    }

    public void Add(GradeStruct config) {
        configs.Add(config);
    }

    public List<GradeStruct> GetConfigs() {
        return configs;
    }

    /// <summary>
    /// Adds needExp from row 1 onward until exp falls below the running total, then returns the
    /// previous row. With needExp 100 and 200 in rows 1 and 2, exp 150 stops at a total of 300 and
    /// returns row 1's name; exp at or above the full total returns an empty string.
    /// </summary>
    public string GetGradeNameByExp(int exp) {
        int totalexp = 0;

        for (int i = 1; i < configs.Count; i++) {
            totalexp += configs[i].needExp;

            if (exp < totalexp) {
                return configs[i - 1].name;
            }
        }
        return string.Empty;
    }

    public int GetGradeLevelByExp(int exp) {
        int totalexp = 0;

        for (int i = 1; i < configs.Count; i++) {
            totalexp += configs[i].needExp;

            if (exp < totalexp) {
                return configs[i - 1].level;
            }            
        }
        return 0;
    }

    //return the value(from 0 to 1) to next level
    public float GetValueToNextLevelName(int exp) {
        // With the numbers above, 150 exp is 50 into a 200 step, giving 0.25; when 0 more exp is
        // needed, the result is full.
        int needexp = GetNextLevleNeedExp(exp);

        if (needexp == 0) {
            return 1.0f;
        } else {
            int _exp = GetCurExpByTotalExp(exp);
            return _exp * 1.0f / needexp;
        }
    }

    public int GetNextLevleNeedExp(int exp) {
        int totalexp = 0;

        for (int i = 1; i < configs.Count; i++) {
            totalexp += configs[i].needExp;

            if (exp < totalexp) {
                return configs[i].needExp;
            }
        }

        return 0;
    }

    public int GetCurExpByTotalExp(int exp) {
        for (int i = 1; i < configs.Count; i++) {
            if (exp < configs[i].needExp) {
                break;
            } else {
                exp -= configs[i].needExp;
            }
        }

        return exp;
    }
}
