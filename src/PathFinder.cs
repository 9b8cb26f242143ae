/*
 * Finds a walking route between two cells of a square grid Config.MapLength cells on a side, with
 * the A* search over eight neighbours. Open cells sit in a 1-based binary min-heap of node indices
 * ordered by nodeF, and a per-cell state grid marks cells as open or closed. Per-cell arrays keep
 * the cheapest known cost and the parent cell. The search ends once the target enters the open
 * list, and the parents are then walked back into a route. Walkability of each cell comes from
 * isWay.
 */
using System;
using System.Linq;
using UnityEngine;

public class PathFinder : MonoBehaviour
{
    /// <summary>
    /// Unpacks the two coordinates and passes the grid through unchanged.
    /// </summary>
    public static MuCoord[] Get(MuCoord start, MuCoord end, byte[,] zones)
    {
        return PathFinder.FindPath(start.x, start.y, end.x, end.y, zones);
    }

    /// <summary>
    /// Returns the cells to walk in order, without the start cell and ending with the target, or an
    /// empty array when no route is produced.
    /// </summary>
    private static MuCoord[] FindPath(int startX, int startY, int targetX, int targetY, byte[,] zones)
    {
        int width = Config.MapLength;
        int height = Config.MapLength;
        // found and notFound are result codes, while free and blocked flag whether a diagonal step
        // would cut a corner.
        int found = 1;
        int notFound = 2;
        int free = 0;
        int blocked = 1;
        // Each cell enters the open list at most once, because open cells are updated in place and
        // closed cells are skipped, so width*height node slots plus the unused slot 0 are enough.
        int[] heap = new int[width * height + 2];
        int[,] state = new int[width + 1, height + 1];
        int[] nodeX = new int[width * height + 2];
        int[] nodeY = new int[width * height + 2];
        int[,] parentX = new int[width + 1, height + 1];
        int[,] parentY = new int[width + 1, height + 1];
        int[] nodeF = new int[width * height + 2];
        int[,] costG = new int[width + 1, height + 1];
        int[] nodeH = new int[width * height + 2];
        int closedMark = 2;
        int openMark = 1;
        int result = 0;
        int nodeCount = 0;
        if (startX == targetX && startY == targetY)
        {
            return new MuCoord[0];
        }
        // An unwalkable target can never be reached, so the search is not started.
        if (!PathFinder.isWay(zones[targetX, targetY]))
        {
            return new MuCoord[0];
        }
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                state[i, j] = 0;
            }
        }
        costG[startX, startY] = 0;
        int openCount = 1;
        // Heap slot 1 holds node index 1, which is the start cell with a cost and score of zero.
        heap[1] = 1;
        nodeX[1] = startX;
        nodeY[1] = startY;
        while (true)
        {
            if (openCount == 0)
            {
                result = notFound;
                break;
            }
            int currentX = nodeX[heap[1]];
            int currentY = nodeY[heap[1]];
            // The cell with the lowest score is popped and closed, so it is never expanded again.
            state[currentX, currentY] = closedMark;
            openCount--;
            // After the count drops, heap[openCount + 1] is the old last entry, which moves to the
            // root and sinks down.
            heap[1] = heap[openCount + 1];
            int smallest = 1;
            while (true)
            {
                int pos = smallest;
                // With two children the smaller child is chosen, and on a tie with the parent the
                // child wins because of the >= comparison.
                if (2 * pos + 1 <= openCount)
                {
                    if (nodeF[heap[pos]] >= nodeF[heap[2 * pos]])
                    {
                        smallest = 2 * pos;
                    }
                    if (nodeF[heap[smallest]] >= nodeF[heap[2 * pos + 1]])
                    {
                        smallest = 2 * pos + 1;
                    }
                }
                else if (2 * pos <= openCount && nodeF[heap[pos]] >= nodeF[heap[2 * pos]])
                {
                    smallest = 2 * pos;
                }
                if (pos == smallest)
                {
                    break;
                }
                int swap = heap[pos];
                heap[pos] = heap[smallest];
                heap[smallest] = swap;
            }
            for (int ny = currentY - 1; ny <= currentY + 1; ny++)
            {
                for (int nx = currentX - 1; nx <= currentX + 1; nx++)
                {
                    // Neighbours outside 0..width-1 or 0..height-1 are skipped, so zones is never
                    // read out of range.
                    if (nx == -1 || ny == -1 || nx == width || ny == height)
                    {
                        continue;
                    }
                    if (state[nx, ny] == closedMark || !PathFinder.isWay(zones[nx, ny]))
                    {
                        continue;
                    }
                    int corner = free;
                    // A diagonal step is refused when either of the two straight cells it passes
                    // between is unwalkable. For example, moving from (5,5) to (4,4) needs both
                    // (4,5) and (5,4) to be walkable.
                    if (nx == currentX - 1)
                    {
                        if (ny == currentY - 1)
                        {
                            if (!PathFinder.isWay(zones[currentX - 1, currentY]) || !PathFinder.isWay(zones[currentX, currentY - 1]))
                            {
                                corner = blocked;
                            }
                        }
                        else if (ny == currentY + 1)
                        {
                            if (!PathFinder.isWay(zones[currentX, currentY + 1]) || !PathFinder.isWay(zones[currentX - 1, currentY]))
                            {
                                corner = blocked;
                            }
                        }
                    }
                    else if (nx == currentX + 1)
                    {
                        if (ny == currentY - 1)
                        {
                            if (!PathFinder.isWay(zones[currentX, currentY - 1]) || !PathFinder.isWay(zones[currentX + 1, currentY]))
                            {
                                corner = blocked;
                            }
                        }
                        else if (ny == currentY + 1)
                        {
                            if (!PathFinder.isWay(zones[currentX + 1, currentY]) || !PathFinder.isWay(zones[currentX, currentY + 1]))
                            {
                                corner = blocked;
                            }
                        }
                    }
                    if (corner != free)
                    {
                        continue;
                    }
                    int stepCost;
                    // A straight step costs 10 and a diagonal step costs 18, so one diagonal stays
                    // cheaper than the two straight steps it replaces, which cost 20.
                    if (Math.Abs(nx - currentX) == 1 && Math.Abs(ny - currentY) == 1)
                    {
                        stepCost = 18;
                    }
                    else
                    {
                        stepCost = 10;
                    }
                    if (state[nx, ny] != openMark)
                    {
                        nodeCount++;
                        int heapPos = openCount + 1;
                        heap[heapPos] = nodeCount;
                        nodeX[nodeCount] = nx;
                        nodeY[nodeCount] = ny;
                        costG[nx, ny] = costG[currentX, currentY] + stepCost;
                        // The estimate is 10 times the Manhattan distance. For a neighbour at
                        // (3,4) and a target at (6,8), it is 10*(3+4)=70.
                        nodeH[heap[heapPos]] = 10 * (Math.Abs(nx - targetX) + Math.Abs(ny - targetY));
                        nodeF[heap[heapPos]] = costG[nx, ny] + nodeH[heap[heapPos]];
                        parentX[nx, ny] = currentX;
                        parentY[nx, ny] = currentY;
                        // The new entry sifts up while its score is less than or equal to its
                        // parent's score.
                        while (heapPos != 1)
                        {
                            if (nodeF[heap[heapPos]] <= nodeF[heap[heapPos / 2]])
                            {
                                int swap = heap[heapPos / 2];
                                heap[heapPos / 2] = heap[heapPos];
                                heap[heapPos] = swap;
                                heapPos /= 2;
                            }
                            else
                            {
                                break;
                            }
                        }
                        openCount++;
                        state[nx, ny] = openMark;
                    }
                    else
                    {
                        // The cell is already open, so it is only updated when this route reaches
                        // it more cheaply.
                        int newCost = costG[currentX, currentY] + stepCost;
                        if (newCost < costG[nx, ny])
                        {
                            parentX[nx, ny] = currentX;
                            parentY[nx, ny] = currentY;
                            costG[nx, ny] = newCost;
                            // The heap has no index by cell, so the entry is found by a linear
                            // scan. The score can only fall, so sifting up is enough.
                            for (int k = 1; k <= openCount; k++)
                            {
                                if (nodeX[heap[k]] == nx && nodeY[heap[k]] == ny)
                                {
                                    nodeF[heap[k]] = costG[nx, ny] + nodeH[heap[k]];
                                    int heapPos = k;
                                    while (heapPos != 1)
                                    {
                                        if (nodeF[heap[heapPos]] < nodeF[heap[heapPos / 2]])
                                        {
                                            int swap = heap[heapPos / 2];
                                            heap[heapPos / 2] = heap[heapPos];
                                            heap[heapPos] = swap;
                                            heapPos /= 2;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The search stops once the target is opened, and the route uses the parent recorded
            // at that moment.
            if (state[targetX, targetY] == openMark)
            {
                result = found;
                break;
            }
        }
        // No route can hold more cells than the grid has, so this size bounds the array before it
        // is trimmed.
        MuCoord[] path = new MuCoord[width * height];
        int count = 0;
        if (result == found)
        {
            int pathX = targetX;
            int pathY = targetY;
            path[count++] = new MuCoord
            {
                x = pathX,
                y = pathY
            };
            do
            {
                int previousX = parentX[pathX, pathY];
                pathY = parentY[pathX, pathY];
                pathX = previousX;
                // The start cell is excluded from the route. For start (0,0) and target (2,0) this
                // gathers (2,0) and then (1,0).
                if (pathX != startX || pathY != startY)
                {
                    path[count++] = new MuCoord
                    {
                        x = pathX,
                        y = pathY
                    };
                }
            } while (pathX != startX || pathY != startY);
        }
        Array.Resize<MuCoord>(ref path, count);
        // Reversing turns target-to-start order into walking order, so the example above becomes
        // (1,0), (2,0).
        Array.Reverse(path);
        return path;
    }

    public static bool isWay(byte zone)
    {
        // Whether a zone value is walkable is decided entirely by Util.Map.isWalkZone.
        return Util.Map.isWalkZone(zone);
    }
}
