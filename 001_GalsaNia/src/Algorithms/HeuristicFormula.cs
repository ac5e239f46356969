namespace Algorithms
{
    /// <summary>
    /// Defines the possible heuristic formula
    /// </summary>
    public enum HeuristicFormula
    {
        Manhattan = 1,						// {H = abs(x1-x2) + abs(y1-y2)}
        MaxDXDY = 2,						// {H = max(abs(x1-x2), abs(y1-y2))}
        /// <summary>
        /// With dx 3 and dy 1, this gives (1.414 - 2) * 1 + 3 + 1, about 3.41.
        /// </summary>
        DiagonalShortCut = 3,				// {H = h_diagonal + h_straight = (sqrt(2) - 2) * min(abs(x1-x2), abs(y1-y2)) + abs(x1-x2) + abs(y1-y2)}
        Euclidean = 4,						// {H = sqrt(pow(x1-x2,2)+pow(y1-y2,2))}
        EuclideanNoSQR = 5,					// {H = pow(x1-x2,2)+pow(y1-y2,2)}
        Custom1 = 6							// {H = abs(dx-dy) + Min(dx, dy) * sqrt(2), where dx = abs(x1-x2) and dy = abs(y1-y2)}
    }
}
