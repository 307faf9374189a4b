using SimpleJSON;

public static class JSONArrayUtils
{
    /// <summary>
    /// Returns a copy of a rows-of-cells array without row `row` (when >= 0) and without column
    /// `col` (when >= 0); the given array is left as it is.
    /// </summary>
    public static JSONArray TrimArray(int row, int col, JSONArray array)
    {
        JSONArray result = new JSONArray();
        for (int i = 0; i < array.Count; i++)
        {
            if (i == row)
            {
                continue;
            }
            JSONArray rowArray = new JSONArray();
            for (int j = 0; j < array[i].Count; j++)
            {
                if (j != col)
                {
                    rowArray[-1] = array[i][j].Value;
                }
            }
            result[-1] = rowArray;
        }
        return result;
    }
}
