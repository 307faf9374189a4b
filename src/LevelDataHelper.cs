/*
 * Removes empty border rows and columns from a level grid held as a JSON array of rows whose cells
 * are '#'-separated strings. A line counts as empty when every cell's text before its first '#' is
 * empty. Only unbroken empty runs touching an edge are removed, so empty lines inside the grid
 * stay. Each removal is one JSONArrayUtils.TrimArray call, and trailing lines go before leading
 * ones.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public static class LevelDataHelper
{
    public static JSONArray levelDataArrayTrimEmptyEdge(JSONArray dataArray)
    {
        // trim empty edge
        List<int> rows = new List<int>();
        List<int> cols = new List<int>();
        for (int i = 0; i < dataArray.Count; i++)
        {
            JSONArray arrayR = dataArray[i].AsArray;
            bool allEmpty = true;
            for (int j = 0; j < arrayR.Count; j++)
            {
                string jsonStr = arrayR[j].Value;
                string[] tileDatas = jsonStr.Split('#');
                string snakeIDStr = tileDatas[0];
                if (snakeIDStr != string.Empty)
                {
                    allEmpty = false;
                }
            }
            if (allEmpty)
            {
                rows.Add(i);
            }            
        }
        // Column count comes from the first row, so the other rows are expected to match its
        // length.
        for (int j = 0; j < dataArray[0].Count; j++)
        {
            bool allEmpty = true;
            for (int i = 0; i < dataArray.Count; i++)
            {
                string jsonStr = dataArray[i][j].Value;
                string[] tileDatas = jsonStr.Split('#');
                string snakeIDStr = tileDatas[0];
                if (snakeIDStr != string.Empty)
                {
                    allEmpty = false;
                }
            }
            if (allEmpty)
            {
                cols.Add(j);
            }
        }


        JSONArray tDataArray = dataArray;
        for (int i = 0; i < rows.Count; i++)
        {
            // Walks the ascending empty-row list from its end and stops at the first gap from the
            // bottom. Example: 5 rows with empty rows [0,1,4] drop row 4, then stop because 1 is
            // not 3.
            int tIndex = rows.Count - i - 1;
            if (dataArray.Count - i - 1 == rows[tIndex])
            {
                tDataArray = JSONArrayUtils.TrimArray(rows[tIndex], -1, tDataArray);
            }
            else
            {
                break;
            }
        }
        for (int j = 0; j < cols.Count; j++)
        {
            int tIndex = cols.Count - j - 1;
            if (dataArray[0].Count - j - 1 == cols[tIndex])
            {
                tDataArray = JSONArrayUtils.TrimArray(-1, cols[tIndex], tDataArray);
            }
            else
            {
                break;
            }
        }

        // Leading rows are removed after trailing ones, so the trailing indices passed earlier
        // referred to rows that had not shifted yet; each leading one is then the first.
        for (int i = 0; i < rows.Count; i++)
        {
            // rows[i] == i holds only along an unbroken run from the top. With [0,1,4], rows 0 and
            // 1 go, leaving the original rows 2 and 3.
            if (i == rows[i])
            {
                tDataArray = JSONArrayUtils.TrimArray(0, -1, tDataArray);
            }
            else
            {
                break;
            }
        }

        for (int j = 0; j < cols.Count; j++)
        {
            if (j == cols[j])
            {
                tDataArray = JSONArrayUtils.TrimArray(-1, 0, tDataArray);
            }
            else
            {
                break;
            }
        }

        return tDataArray;
    }
}
