/*
 * Builds the pile foundation part of the finite element mesh and the deck alignment geometry,
 * working entirely through fields shared on msbDoc. For one support, PileElementNodes numbers each
 * pile's nodes level by level and records corner and pile-top nodes, and SoilSpringCoor gives
 * their coordinates in the same pile and level order. PilecapLinks then writes the pile cap links,
 * whose count NumLinks predicts. Once links and mass nodes exist, CreatePileTopDoubleNodes
 * redirects them to the second pile-top node. Intermediate bents are handled in one method by a
 * counting pass followed by filling passes, while DeckCurveElevation and DeckCurveHoriCoor pick
 * the curve covering a station and evaluate it with VertCurveElevation or ArcCoor.
 */
namespace DormeRex
{
    public partial class FiniteElementMesh
    {
        /// <summary>
        /// When double pile-top nodes are enabled, rewrites node numbers so pile cap links and pile
        /// cap gravity mass nodes attach to the second node of each pile-top pair instead of the
        /// first. Each row of m_intPileTopElementNodes is a pair: column 0 is the node searched for
        /// and column 1 the node put in its place, so column 1 must already be filled. Every row is
        /// tested without stopping at the first match, so a replaced value is checked again against
        /// later rows.
        /// </summary>
        public void CreatePileTopDoubleNodes()
        {
            // With the flag off, links and mass nodes are left as they are.
            if (!msbDoc.m_blDoubleNodesAtPileTop) return;
            // Both ends of every link are checked, so a link between two pile tops has both ends
            // moved.
            for (int i = 0; i < msbDoc.m_TotalPileCapLinks; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    for (int jj = 0; jj < msbDoc.m_intNumPileTopElements; jj++)
                    {
                        if (msbDoc.m_ElePileCapLink[i, j] == msbDoc.m_intPileTopElementNodes[jj, 0])
                        {
                            msbDoc.m_ElePileCapLink[i, j] = msbDoc.m_intPileTopElementNodes[jj, 1];
                        }
                    }
                }
            }
            // Only the two end supports, index 0 and m_intNumberOfSpans, are visited here; their
            // four mass-node entries are remapped the same way as the link ends.
            for (int j = 0; j < 2; j++)
            {
                int iAbut = j;
                if (j == 1) iAbut = msbDoc.m_intNumberOfSpans;

                for (int i = 0; i < 4; i++)
                {
                    for (int jj = 0; jj < msbDoc.m_intNumPileTopElements; jj++)
                    {
                        if (msbDoc.m_intPilecapGravityNodalMassNodes[iAbut][0, i] == msbDoc.m_intPileTopElementNodes[jj, 0])
                        {
                            msbDoc.m_intPilecapGravityNodalMassNodes[iAbut][0, i] = msbDoc.m_intPileTopElementNodes[jj, 1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the local position and heading of a point at distance len from the start of a
        /// circular curve of length L and radius R, writing x, y and heading in radians into
        /// Coor[0..2] and always returning 0. The curve starts at the origin heading along +x;
        /// ArcDir 1 turns it toward negative y, any other value toward positive y. R must be
        /// nonzero, since both L / R and len / R divide by it.
        /// </summary>
        public int ArcCoor(double L, double R, int ArcDir, double len, double[] Coor)
        {
            double radians = L / R, xari, yari, l2 = 1;

            // l2 mirrors y and the heading for a curve turning the other way.
            if (ArcDir == 1) l2 = -1;

            // On the arc the subtended angle is len / R. Example: R = 100, len = 50 gives beta =
            // 0.5, x = 100 sin 0.5 ≈ 47.94 and y = 100(1 − cos 0.5) ≈ 12.24 when ArcDir is not 1.
            if (len <= L)
            {
                double beta = len / R;
                Coor[0] = R * System.Math.Sin(beta);
                Coor[1] = l2 * (R - R * System.Math.Cos(beta)); ;
                Coor[2] = l2 * beta;
                return 0;
            }

            // Past the end of the arc, the point continues on the straight tangent from the arc's
            // end at heading L / R. Example: R = 100, L = 50, len = 60 adds 10 cos 0.5 ≈ 8.78 to x
            // and 10 sin 0.5 ≈ 4.79 to y of the arc end (47.94, 12.24).
            xari = R * System.Math.Sin(radians);
            yari = l2 * (R - R * System.Math.Cos(radians));
            Coor[0] = xari + (len - L) * System.Math.Cos(radians);
            Coor[1] = yari + l2 * (len - L) * System.Math.Sin(radians);
            Coor[2] = l2 * (radians);

            return 0;
        }

        /// <summary>
        /// Elevation on a parabolic vertical curve that starts at Y_BVC with grade g1 and reaches
        /// grade g2 after length L, with x measured from the curve start. Beyond L, the elevation
        /// continues in a straight line at grade g2. Grades, L and x must be in matching units, and
        /// L must be nonzero.
        /// </summary>
        public double VertCurveElevation(double g1, double g2, double L, double Y_BVC, double x)
        {
            double y, a;
            // a is the constant rate of change of grade. Example: g1 = 2, g2 = −2, L = 4, Y_BVC =
            // 0 gives a = −1; x = 2 gives 4 − 2 = 2, and x = 6 gives 8 − 8 − 2·2 = −4.
            a = (g2 - g1) / L;
            if (x <= L)
                y = Y_BVC + g1 * x + a / 2 * x * x;
            else
                y = Y_BVC + g1 * L + a / 2 * L * L + g2 * (x - L);
            return y;
        }

        /// <summary>
        /// Deck elevation at station len, measured from elevation zero at the start of the
        /// alignment; Ybvc[i] comes from the caller as the elevation at the start of vertical curve
        /// i. Slopes are in percent, so distances are divided by 100 before calling
        /// VertCurveElevation, and grade times hundreds of units yields elevation. Begin stations
        /// are searched from last to first, so they must be ascending.
        /// </summary>
        public double DeckCurveElevation(double[] Ybvc, double len)
        {
            // Before the first curve, the deck is a straight grade from zero: slope 2 at len 50
            // gives 50 × 2 × 0.01 = 1.
            if (len <= msbDoc.m_dbMultiSpanVertBeginCurveLength[0])
                return len * msbDoc.m_dbMultiSpanBeginningSlope * 0.01;

            double ss1, ss2, Lcurve;
            int i;
            var ArcStation = new double[msbDoc.m_intMultiSpanNumberofVerticalCurves];

            for (i = 0; i < msbDoc.m_intMultiSpanNumberofVerticalCurves; i++)
                ArcStation[i] = msbDoc.m_dbMultiSpanVertBeginCurveLength[i];

            int nn = 0;
            // Picks the last curve whose begin station is at or before len. Past that curve's end,
            // VertCurveElevation carries on at the exit grade, which covers the straight stretch
            // up to the next curve.
            for (i = msbDoc.m_intMultiSpanNumberofVerticalCurves - 1; i >= 0; i--)
            {
                if (len >= ArcStation[i])
                {
                    nn = i;
                    break;
                }
            }

            // The entry grade is the starting slope for the first curve and the previous curve's
            // exit slope otherwise, so grades chain from curve to curve.
            if (nn == 0)
                ss1 = msbDoc.m_dbMultiSpanBeginningSlope;
            else
                ss1 = msbDoc.m_dbMultiSpanVertEndCurveSlope[nn - 1];

            ss2 = msbDoc.m_dbMultiSpanVertEndCurveSlope[nn];
            Lcurve = msbDoc.m_dbMultiSpanVertCurveLength[nn];

            // Example: starting slope 2, curve 0 beginning at 100 with length 200 and end slope
            // −1, len = 200 gives VertCurveElevation(2, −1, 2, Ybvc[0], 1) = Ybvc[0] + 2 − 0.75 =
            // Ybvc[0] + 1.25.
            return VertCurveElevation(ss1, ss2, Lcurve / 100, Ybvc[nn], (len - ArcStation[nn]) / 100);
        }

        /// <summary>
        /// Plan position and heading at station len along the horizontal alignment, written as x, y
        /// and heading into Coor, always returning 0. CoorHori holds three values per curve, start
        /// x, start y and start heading of curve i at positions 3i to 3i + 2, supplied by the
        /// caller. Begin stations must be ascending for the backward search to pick the right
        /// curve.
        /// </summary>
        public int DeckCurveHoriCoor(double[] CoorHori, double len, double[] Coor)
        {
            double xc, yc, alpha;
            var xy = new double[3];

            // Before the first curve, the alignment runs along +x from the origin with zero
            // heading.
            if (len <= msbDoc.m_dbMultiSpanHoriBeginCurveLength[0])
            {
                Coor[0] = len;
                Coor[1] = 0; ;
                Coor[2] = 0;
                return 0;
            }

            int nn = 0;
            for (var i = msbDoc.m_intMultiSpanNumberofHorizontalCurves - 1; i >= 0; i--)
            {
                if (len >= msbDoc.m_dbMultiSpanHoriBeginCurveLength[i])
                {
                    nn = i;
                    break;
                }
            }

            // The point is first found in the curve's local frame, with len measured from that
            // curve's begin station; past the curve's end, ArcCoor continues along its exit
            // tangent.
            ArcCoor(msbDoc.m_dbMultiSpanHoriCurveLength[nn], msbDoc.m_dbMultiSpanHoriRadius[nn], msbDoc.m_intMultiSpanHoriCurveDirection[nn],
             len - msbDoc.m_dbMultiSpanHoriBeginCurveLength[nn], Coor);

            xc = CoorHori[nn * 3];
            yc = CoorHori[nn * 3 + 1];
            alpha = CoorHori[nn * 3 + 2];

            // Rotates the local point by the curve's start heading and shifts it to the curve's
            // start. The result goes to xy first because Coor[0] is still needed for the y value.
            xy[0] = xc + Coor[0] * System.Math.Cos(alpha) - Coor[1] * System.Math.Sin(alpha);
            xy[1] = yc + Coor[0] * System.Math.Sin(alpha) + Coor[1] * System.Math.Cos(alpha);

            Coor[0] = xy[0];
            Coor[1] = xy[1];
            // The heading adds the local turn to the curve's start heading.
            Coor[2] = Coor[2] + alpha;

            return 0;
        }

        /// <summary>
        /// Rotates point (x1, y1) counterclockwise by sita radians about (x0, y0) and writes the
        /// result into newpt[0] and newpt[1]. It finds the direction theta of the vector from
        /// centre to point, in the range 0 to 2π, then places the new point at the same distance L
        /// along theta + sita. Example: centre (0, 0), point (1, 0), sita = π/2 gives theta = 0 and
        /// newpt = (0, 1).
        /// </summary>
        public void TangentRotate(double x0, double y0, double x1, double y1, double sita, double[] newpt)
        {
            double L, theta = 0;
            double pi = System.Math.Acos(-1.0), radians, p1, p2;
            p1 = y1 - y0;
            p2 = x1 - x0;
            L = System.Math.Sqrt(p1 * p1 + p2 * p2);
            // A nearly vertical vector, with |dx| below 1e-10, is handled apart to avoid dividing
            // by dx. When the points coincide, L is 0 and the result is the centre whatever theta
            // is.
            if (System.Math.Abs(p2) < 1e-10)
            {
                if (p1 > 0)
                    theta = pi / 2;
                else
                    theta = 3 * pi / 2;
            }
            else
            {
                // Atan of |dy/dx| gives a first-quadrant angle; the four tests below move it into
                // the quadrant given by the signs of dx and dy.
                radians = System.Math.Atan(System.Math.Abs(p1 / p2));

                if ((p2 > 0) && (p1 >= 0)) theta = radians;
                if ((p2 < 0) && (p1 > 0)) theta = pi - radians;
                if ((p2 < 0) && (p1 < 0)) theta = pi + radians;
                if ((p2 > 0) && (p1 <= 0)) theta = 2 * pi - radians;

                // For a nearly horizontal vector, the angle is reset to about 0 or π by the sign
                // of dx.
                if (System.Math.Abs(p1) < 1e-10)
                {
                    if (p2 > 0) theta = radians;
                    if (p2 < 0) theta = pi - radians;
                }
            }

            // radians is reused to hold the distance L.
            radians = L;
            newpt[0] = x0 + radians * System.Math.Cos(sita + theta);
            newpt[1] = y0 + radians * System.Math.Sin(sita + theta);
        }

        /// <summary>
        /// Fills rows of m_ElePileCapLink for one support's pile group, starting at iPilecapLink
        /// and advancing it past the rows written. NumLinks(iAbut) returns the same row count, so
        /// the two must be kept in step. Pile top nodes are found by arithmetic on cornerNodes[0],
        /// the top node of pile (0, 0): piles run X outermost then Y, and each takes nn × 2
        /// numbers, so pile (i, j) lies i·NY·nn·2 + j·nn·2 numbers later. elementNodes is read only
        /// at row 0 and row numNodes − 2; when numNodes is 1, nodeNo is used for both ends instead.
        /// </summary>
        private void PilecapLinks(int iAbut, ref int iPilecapLink, int[] cornerNodes, int numNodes, int nodeNo, int[,] elementNodes)
        {
            int i, j;
            int nn = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[iAbut];

            // In a grid of piles, each pile is linked to its +X neighbour and then to its +Y
            // neighbour. Example: 3 × 2 piles give 2 × 2 = 4 X links and 3 × 1 = 3 Y links.
            if (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] > 1 && msbDoc.m_intMultiSpanNumOfPilesY[iAbut] > 1)
            {
                for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesX[iAbut] - 1; i++)
                {
                    for (j = 0; j < msbDoc.m_intMultiSpanNumOfPilesY[iAbut]; j++)
                    {
                        msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[0] + i * (msbDoc.m_intMultiSpanNumOfPilesY[iAbut] * nn * 2) + j * nn * 2;
                        msbDoc.m_ElePileCapLink[iPilecapLink, 1] = msbDoc.m_ElePileCapLink[iPilecapLink, 0] + msbDoc.m_intMultiSpanNumOfPilesY[iAbut] * nn * 2;
                        iPilecapLink += 1;
                    }
                }

                for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesX[iAbut]; i++)
                {
                    for (j = 0; j < msbDoc.m_intMultiSpanNumOfPilesY[iAbut] - 1; j++)
                    {
                        msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[0] + i * (msbDoc.m_intMultiSpanNumOfPilesY[iAbut] * nn * 2) + j * nn * 2;
                        msbDoc.m_ElePileCapLink[iPilecapLink, 1] = msbDoc.m_ElePileCapLink[iPilecapLink, 0] + nn * 2;
                        iPilecapLink += 1;
                    }
                }
            }
            else if (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] <= 1)
            {
                for (j = 0; j < msbDoc.m_intMultiSpanNumOfPilesY[iAbut] - 1; j++)
                {
                    msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[0] + j * nn * 2;
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = msbDoc.m_ElePileCapLink[iPilecapLink, 0] + nn * 2;
                    iPilecapLink += 1;
                }
            }
            else if (msbDoc.m_intMultiSpanNumOfPilesY[iAbut] <= 1)
            {
                for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesX[iAbut] - 1; i++)
                {
                    msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[0] + i * (msbDoc.m_intMultiSpanNumOfPilesY[iAbut] * nn * 2);
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = msbDoc.m_ElePileCapLink[iPilecapLink, 0] + msbDoc.m_intMultiSpanNumOfPilesY[iAbut] * nn * 2;
                    iPilecapLink += 1;
                }
            }

            // Corner piles are then tied to the structure. With at most one pile in X, corners 1
            // and 3 link to the first and last structure node; otherwise corners 1 and 2 link to
            // the first node and corners 3 and 4 to the last. Links at the first support get tag 1
            // and at the last support tag 2; other supports leave the tag unchanged.
            if (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] <= 1)
            {
                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[1];
                if (numNodes == 1)
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = nodeNo;
                else
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = elementNodes[0, 0];

                if (iAbut == 0) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 1;
                else if (iAbut == msbDoc.m_intNumberOfSpans) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 2;

                iPilecapLink += 1;

                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[3];
                if (numNodes == 1)
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = nodeNo;
                else
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = elementNodes[numNodes - 2, 1];

                if (iAbut == 0) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 1;
                else if (iAbut == msbDoc.m_intNumberOfSpans) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 2;

                iPilecapLink += 1;
            }
            else
            {
                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[1];
                if (numNodes == 1)
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = nodeNo;
                else
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = elementNodes[0, 0];

                if (iAbut == 0) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 1;
                else if (iAbut == msbDoc.m_intNumberOfSpans) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 2;

                iPilecapLink += 1;

                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[2];
                if (numNodes == 1)
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = nodeNo;
                else
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = elementNodes[0, 0];

                if (iAbut == 0) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 1;
                else if (iAbut == msbDoc.m_intNumberOfSpans) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 2;

                iPilecapLink += 1;

                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[3];
                if (numNodes == 1)
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = nodeNo;
                else
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = elementNodes[numNodes - 2, 1];

                if (iAbut == 0) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 1;
                else if (iAbut == msbDoc.m_intNumberOfSpans) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 2;

                iPilecapLink += 1;

                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = cornerNodes[4];
                if (numNodes == 1)
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = nodeNo;
                else
                    msbDoc.m_ElePileCapLink[iPilecapLink, 1] = elementNodes[numNodes - 2, 1];

                if (iAbut == 0) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 1;
                else if (iAbut == msbDoc.m_intNumberOfSpans) msbDoc.m_ElePileCapLinkTag[iPilecapLink] = 2;

                iPilecapLink += 1;
            }

            // A closing link joins the first and last structure node; with a single node, it links
            // nodeNo to itself.
            if (numNodes == 1)
            {
                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = nodeNo;
                msbDoc.m_ElePileCapLink[iPilecapLink, 1] = nodeNo;
            }
            else
            {
                msbDoc.m_ElePileCapLink[iPilecapLink, 0] = elementNodes[0, 0];
                msbDoc.m_ElePileCapLink[iPilecapLink, 1] = elementNodes[numNodes - 2, 1];
            }
            iPilecapLink += 1;
        }

        /// <summary>
        /// Counts the rows PilecapLinks writes for a support: neighbour links in the pile grid,
        /// plus 2 corner links for at most one pile in X or 4 otherwise, plus the closing link.
        /// Example: 3 × 2 piles give 3·1 + 2·2 = 7, then + 4 + 1 = 12; a single pile gives 0 + 2 +
        /// 1 = 3.
        /// </summary>
        private int NumLinks(int iAbut)
        {
            int f = 0;
            if (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] > 1 && msbDoc.m_intMultiSpanNumOfPilesY[iAbut] > 1)
                f = msbDoc.m_intMultiSpanNumOfPilesX[iAbut] * (msbDoc.m_intMultiSpanNumOfPilesY[iAbut] - 1) + (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] - 1) * msbDoc.m_intMultiSpanNumOfPilesY[iAbut];
            else if (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] <= 1)
                f = msbDoc.m_intMultiSpanNumOfPilesY[iAbut] - 1;
            else if (msbDoc.m_intMultiSpanNumOfPilesY[iAbut] <= 1)
                f = msbDoc.m_intMultiSpanNumOfPilesX[iAbut] - 1;

            if (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] <= 1)
                f += 2;
            else
                f += 4;
            f += 1;

            return f;
        }

        /// <summary>
        /// Numbers the nodes of one support's pile group and records pile elements, soil spring
        /// elements and corner nodes. Piles are visited X outermost, then Y, then depth level k.
        /// Each level takes two consecutive numbers, idNSpr + 1 and idNSpr + 2, joined by a soil
        /// spring element. idNSpr is passed by reference, so numbering continues from the caller's
        /// value. SoilSpringCoor visits piles and levels in the same order.
        /// </summary>
        private void PileElementNodes(int iAbut, ref int idNSpr, int[] cornerNodes, int[] pileToeNodes, int[,] abutPileElementNodes, int[,] abutSoilSpringElementNodes, int[] depthLevel)
        {
            int idPile = 0, idElement = 0, idPileToeNode = 0, idNumPileTopElement = 0;

            // At the last support, pile-top entries follow those of the first support, so they
            // start at the first support's pile count NX0 × NY0; SoilSpringCoor uses the same
            // offset for pile-top coordinates.
            if (iAbut == msbDoc.m_intNumberOfSpans) idNumPileTopElement = msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0];

            int nn = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[iAbut];
            for (int i = 0; i < msbDoc.m_intMultiSpanNumOfPilesX[iAbut]; i++)
            {
                for (int j = 0; j < msbDoc.m_intMultiSpanNumOfPilesY[iAbut]; j++)
                {
                    for (int k = 0; k < nn; k++)
                    {
                        // A pile element joins the first node of level k to the first node of
                        // level k + 1, so the top level starts none and a pile with nn levels gets
                        // nn − 1 elements.
                        if (k < nn - 1)
                        {
                            abutPileElementNodes[idPile, 0] = idNSpr + 1;
                            abutPileElementNodes[idPile, 1] = idNSpr + 3;
                            idPile += 1;
                        }
                        // Level 0 of each pile is recorded in pileToeNodes, one entry per pile.
                        if (k == 0)
                        {
                            pileToeNodes[idPileToeNode] = idNSpr + 1;
                            idPileToeNode += 1;
                        }
                        // With double pile-top nodes, the first node of the top level goes into
                        // column 0 of m_intPileTopElementNodes, the value CreatePileTopDoubleNodes
                        // later searches for.
                        if (msbDoc.m_blDoubleNodesAtPileTop && k == nn - 1)
                        {
                            msbDoc.m_intPileTopElementNodes[idNumPileTopElement, 0] = idNSpr + 1;

                            if ((iAbut == 0) && msbDoc.m_blLeftAbutmentPiles_ZeroShearUponTension)
                                msbDoc.m_intUsePressureDependShearElementForPileTop[idNumPileTopElement] = 1;
                            if ((iAbut == msbDoc.m_intNumberOfSpans) && msbDoc.m_blRightAbutmentPiles_ZeroShearUponTension)
                                msbDoc.m_intUsePressureDependShearElementForPileTop[idNumPileTopElement] = 1;

                            idNumPileTopElement += 1;
                        }
                        abutSoilSpringElementNodes[idElement, 0] = idNSpr + 1;
                        abutSoilSpringElementNodes[idElement, 1] = idNSpr + 2;
                        // depthLevel counts down from nn − 1 at level 0 to 0 at the top level.
                        depthLevel[idElement] = nn - 1 - k;
                        // cornerNodes takes the first top-level node of the corner piles: slots 0
                        // and 1 pile (0, 0), slot 2 pile (NX − 1, 0), slot 3 pile (0, NY − 1) and
                        // slot 4 pile (NX − 1, NY − 1). With one pile in a direction, several
                        // slots name the same pile.
                        if (k == nn - 1)
                        {
                            if (i == 0 && j == 0)
                            {
                                cornerNodes[0] = idNSpr + 1;
                                cornerNodes[1] = idNSpr + 1;
                            }
                            if (i == msbDoc.m_intMultiSpanNumOfPilesX[iAbut] - 1 && j == 0)
                                cornerNodes[2] = idNSpr + 1;
                            if (i == 0 && j == msbDoc.m_intMultiSpanNumOfPilesY[iAbut] - 1)
                                cornerNodes[3] = idNSpr + 1;
                            if (i == msbDoc.m_intMultiSpanNumOfPilesX[iAbut] - 1 && j == msbDoc.m_intMultiSpanNumOfPilesY[iAbut] - 1)
                                cornerNodes[4] = idNSpr + 1;
                        }

                        if (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] == 1 && msbDoc.m_intMultiSpanNumOfPilesY[iAbut] == 1)
                            cornerNodes[3] = cornerNodes[1];

                        idElement += 1;
                        idNSpr += 2;
                    }
                }
            }
            // The four pile cap gravity mass nodes are corners 1 to 4, which
            // CreatePileTopDoubleNodes may later remap.
            msbDoc.m_intPilecapGravityNodalMassNodes[iAbut][0, 0] = cornerNodes[1];
            msbDoc.m_intPilecapGravityNodalMassNodes[iAbut][0, 1] = cornerNodes[2];
            msbDoc.m_intPilecapGravityNodalMassNodes[iAbut][0, 2] = cornerNodes[3];
            msbDoc.m_intPilecapGravityNodalMassNodes[iAbut][0, 3] = cornerNodes[4];

        }

        /// <summary>
        /// Writes coordinates for one support's pile nodes into soilSpringCoor, two identical rows
        /// per level in PileElementNodes order, and records those row indices in m_intPileNodes.
        /// The grid is centred on pilecapCenterNodeCoor, and each level sits below the centre's z
        /// by m_dbMultiSpanSoilSpringDepths at index nn − 1 − k. Example: 3 piles in X at spacing 2
        /// about x = 10 start at sx = 10 − 2·2/2 = 8, giving 8, 10 and 12.
        /// </summary>
        private void SoilSpringCoor(int iAbut, double[] pilecapCenterNodeCoor, double[,] soilSpringCoor,
         double[,] pileNodeHeights, double angle)
        {
            int i, j, k, l;
            int startCn = 0;
            var coor = new double[2];
            int iTopNodeNo = 0;

            if (iAbut == msbDoc.m_intNumberOfSpans)
                iTopNodeNo += msbDoc.m_intMultiSpanNumOfPilesX[0] * msbDoc.m_intMultiSpanNumOfPilesY[0];
            double pi = System.Math.Acos(-1.0);
            double startX = pilecapCenterNodeCoor[0];
            double startY = pilecapCenterNodeCoor[1];
            double startZ = pilecapCenterNodeCoor[2];
            double sx = startX - (msbDoc.m_intMultiSpanNumOfPilesX[iAbut] - 1) * msbDoc.m_dbMultiSpanSpacingX[iAbut] / 2;
            double sy = startY - (msbDoc.m_intMultiSpanNumOfPilesY[iAbut] - 1) * msbDoc.m_dbMultiSpanSpacingY[iAbut] / 2;
            double sz = startZ;
            int nn = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[iAbut];

            for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesX[iAbut]; i++)
            {
                for (j = 0; j < msbDoc.m_intMultiSpanNumOfPilesY[iAbut]; j++)
                {
                    for (k = 0; k < nn; k++)
                    {
                        soilSpringCoor[startCn, 0] = sx + i * msbDoc.m_dbMultiSpanSpacingX[iAbut];
                        soilSpringCoor[startCn, 1] = sy + j * msbDoc.m_dbMultiSpanSpacingY[iAbut];
                        soilSpringCoor[startCn, 2] = sz - msbDoc.m_dbMultiSpanSoilSpringDepths[iAbut, nn - 1 - k];
                        // Level heights are taken from pile (0, 0) only, since every pile uses the
                        // same depths.
                        if (i == 0 && j == 0) pileNodeHeights[iAbut, k] = soilSpringCoor[startCn, 2];

                        msbDoc.m_intPileNodes[iAbut][0][i, j][k, 0] = startCn;
                        msbDoc.m_intPileNodes[iAbut][0][i, j][k, 1] = startCn + 1;

                        double cx = startX, cy = startY, x = soilSpringCoor[startCn, 0], y = soilSpringCoor[startCn, 1];
                        // Plan positions are rotated about the pile cap centre by a skew angle in
                        // degrees. This is the angle argument when individual skew angles are on,
                        // otherwise the global skew angle. An angle with magnitude at most 1e-50
                        // skips the rotation.
                        if (msbDoc.m_blUseIndividualSkewAngles)
                        {
                            if (System.Math.Abs(angle) > 1e-50)
                            {
                                TangentRotate(cx, cy, x, y, angle * pi / 180, coor);
                                soilSpringCoor[startCn, 0] = coor[0];
                                soilSpringCoor[startCn, 1] = coor[1];
                            }
                        }
                        else
                        {
                            if (System.Math.Abs(msbDoc.m_dbGlobalSkewAngle) > 1e-50)
                            {
                                TangentRotate(cx, cy, x, y, msbDoc.m_dbGlobalSkewAngle * pi / 180, coor);
                                soilSpringCoor[startCn, 0] = coor[0];
                                soilSpringCoor[startCn, 1] = coor[1];
                            }
                        }

                        // The second row of the pair is copied after the rotation, so both nodes
                        // of a level share the rotated position.
                        startCn += 1;
                        for (l = 0; l < 3; l++)
                            soilSpringCoor[startCn, l] = soilSpringCoor[startCn - 1, l];
                        // With double pile-top nodes, the top position is also kept in
                        // m_dbPileTopNodeCoor, using the same per-support offset as
                        // PileElementNodes.
                        if (msbDoc.m_blDoubleNodesAtPileTop && k == nn - 1)
                        {
                            for (l = 0; l < 3; l++)
                                msbDoc.m_dbPileTopNodeCoor[iTopNodeNo, l] = soilSpringCoor[startCn - 1, l];
                            iTopNodeNo += 1;
                        }
                        startCn += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Builds pile nodes and elements for every intermediate support, where bent n sits on
        /// support n + 1 for n from 0 to NumberOfSpans − 2. A first pass counts nodes and elements
        /// to size the FLAT arrays. A second pass fills coordinates, node numbers, soil springs and
        /// pile elements. A third adds pile cap grid links and links from four corner piles to each
        /// column base. The passes must walk supports, columns, piles and levels in the same order
        /// so the indices fit the allocated sizes.
        /// </summary>
        private void CreateBentPileFoundationSoilSprings()
        {
            int n, i, j, k, l, nPile = 0, iEle = 0, iElePilecap = 0, nn;
            int countNode = 0;
            // Counting pass. Example: one column with 2 × 2 piles and 3 levels gives 12 soil
            // springs, 8 pile elements, 24 nodes and 2·1 + 1·2 = 4 pile cap links.
            for (n = 0; n < msbDoc.m_intNumberOfSpans - 1; n++)
            {
                nn = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[n + 1];

                for (i = 0; i < msbDoc.m_lstBentMeshData[n].NumberOfColumns; i++)
                {
                    iElePilecap += msbDoc.m_intMultiSpanNumOfPilesX[n + 1] * (msbDoc.m_intMultiSpanNumOfPilesY[n + 1] - 1) + (msbDoc.m_intMultiSpanNumOfPilesX[n + 1] - 1) * msbDoc.m_intMultiSpanNumOfPilesY[n + 1];
                    for (j = 0; j < msbDoc.m_intMultiSpanNumOfPilesX[n + 1]; j++)
                    {
                        for (k = 0; k < msbDoc.m_intMultiSpanNumOfPilesY[n + 1]; k++)
                        {
                            for (l = 0; l < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[n + 1]; l++)
                            {
                                nPile += 1;
                                if (l > 0) iEle += 1;
                                for (int p = 0; p < 2; p++)
                                    countNode += 1;
                            }
                        }
                    }
                }
            }
            msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT = new double[countNode, 3];
            msbDoc.m_dbMultiSpanBentSoilSpringElementNodesFLAT = new int[nPile, 2];
            msbDoc.m_dbMultiSpanBentPileElementNodesFLAT = new int[iEle, 2];
            msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT = new int[iElePilecap, 2];
            // Four column-base links per column, over all columns.
            msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT = new int[msbDoc.m_intTotalNumberOfColumns * 4, 2];

            int iCol = -1, iCount = 0, iSpr = 0, iPle = 0, iElemPilecap = 0;
            double startX, startY, startZ, sx, sy, sz;
            for (n = 0; n < msbDoc.m_intNumberOfSpans - 1; n++)
            {
                nn = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[n + 1];

                for (i = 0; i < msbDoc.m_lstBentMeshData[n].NumberOfColumns; i++)
                {
                    // iCol runs over all columns of all bents in order and indexes
                    // m_intMultiSpanBaseNodes; the base node number less one is the coordinate row
                    // that centres the pile group.
                    iCol += 1;
                    int ib = msbDoc.m_intMultiSpanBaseNodes[iCol];
                    startX = msbDoc.m_dbMultiSpanColumnNodeCoor[ib - 1, 0];
                    startY = msbDoc.m_dbMultiSpanColumnNodeCoor[ib - 1, 1];
                    startZ = msbDoc.m_dbMultiSpanColumnNodeCoor[ib - 1, 2];
                    // The pile grid is centred on the column base as in SoilSpringCoor, but
                    // without any skew rotation.
                    sx = startX - (msbDoc.m_intMultiSpanNumOfPilesX[n + 1] - 1) * msbDoc.m_dbMultiSpanSpacingX[n + 1] / 2;
                    sy = startY - (msbDoc.m_intMultiSpanNumOfPilesY[n + 1] - 1) * msbDoc.m_dbMultiSpanSpacingY[n + 1] / 2;
                    sz = startZ;

                    for (int kx = 0; kx < msbDoc.m_intMultiSpanNumOfPilesX[n + 1]; kx++)
                    {
                        for (int ky = 0; ky < msbDoc.m_intMultiSpanNumOfPilesY[n + 1]; ky++)
                        {
                            for (int kz = 0; kz < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[n + 1]; kz++)
                            {
                                // Each level gets two rows with the same coordinates, in both the
                                // nested per-bent array and the FLAT array.
                                for (int kn = 0; kn < 2; kn++)
                                {
                                    double x = sx + kx * msbDoc.m_dbMultiSpanSpacingX[n + 1];
                                    double y = sy + ky * msbDoc.m_dbMultiSpanSpacingY[n + 1];
                                    double z = sz - msbDoc.m_dbMultiSpanSoilSpringDepths[n + 1, nn - 1 - kz];

                                    msbDoc.m_dbMultiSpanBentSoilSpringCoor[n][i][kx, ky, kz, kn, 0] = x;
                                    msbDoc.m_dbMultiSpanBentSoilSpringCoor[n][i][kx, ky, kz, kn, 1] = y;
                                    msbDoc.m_dbMultiSpanBentSoilSpringCoor[n][i][kx, ky, kz, kn, 2] = z;

                                    msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iSpr, 0] = x;
                                    msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iSpr, 1] = y;
                                    msbDoc.m_dbMultiSpanBentSoilSpringCoorFLAT[iSpr, 2] = z;

                                    iSpr += 1;
                                }
                                // Node numbers are one more than FLAT row indices. After rows iSpr
                                // − 2 and iSpr − 1 are written, the level's nodes are numbered
                                // iSpr − 1 and iSpr, and the soil spring joins them.
                                msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][kx, ky, kz, 0] = iSpr - 1;
                                msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][kx, ky, kz, 1] = iSpr;


                                msbDoc.m_dbMultiSpanBentSoilSpringElementNodesFLAT[iCount, 0] = iSpr - 1;
                                msbDoc.m_dbMultiSpanBentSoilSpringElementNodesFLAT[iCount, 1] = iSpr;
                                iCount += 1;

                                // From the second level on, a pile element joins the first node of
                                // the previous level, iSpr − 3, to the first node of this level.
                                if (kz > 0)
                                {
                                    msbDoc.m_dbMultiSpanBentPileElementNodesFLAT[iPle, 0] = iSpr - 3;
                                    msbDoc.m_dbMultiSpanBentPileElementNodesFLAT[iPle, 1] = iSpr - 1;
                                    iPle += 1;
                                }
                            }
                        }
                    }
                    iElemPilecap += msbDoc.m_intMultiSpanNumOfPilesX[n + 1] * (msbDoc.m_intMultiSpanNumOfPilesY[n + 1] - 1) + (msbDoc.m_intMultiSpanNumOfPilesX[n + 1] - 1) * msbDoc.m_intMultiSpanNumOfPilesY[n + 1];
                }
            }

            //surface pilecap links	
            int iLinkCap = 0;
            // The third pass restarts both counters, and iCol must again follow
            // m_intMultiSpanBaseNodes.
            iElemPilecap = 0;
            iCol = -1;
            for (n = 0; n < msbDoc.m_intNumberOfSpans - 1; n++)
            {
                // Supports with a nonzero no-shaft flag get no links, but iCol still skips their
                // columns to stay aligned with m_intMultiSpanBaseNodes. Their rows in the two link
                // arrays, sized for every support, keep default values.
                if (msbDoc.m_intMultiSpanNoShaftFoundation[n + 1] != 0)
                    iCol += msbDoc.m_lstBentMeshData[n].NumberOfColumns;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[n + 1] == 0)
                {
                    nn = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[n + 1];

                    for (i = 0; i < msbDoc.m_lstBentMeshData[n].NumberOfColumns; i++)
                    {
                        iCol += 1;
                        int lb, lc;
                        // Pile cap links use the first node of the top level, first between Y
                        // neighbours and then between X neighbours.
                        for (j = 0; j < msbDoc.m_intMultiSpanNumOfPilesX[n + 1]; j++)
                        {
                            for (k = 0; k < msbDoc.m_intMultiSpanNumOfPilesY[n + 1] - 1; k++)
                            {
                                msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT[iElemPilecap, 0] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][j, k, nn - 1, 0];
                                msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT[iElemPilecap, 1] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][j, k + 1, nn - 1, 0];
                                iElemPilecap += 1;
                            }
                        }
                        for (j = 0; j < msbDoc.m_intMultiSpanNumOfPilesX[n + 1] - 1; j++)
                        {
                            for (k = 0; k < msbDoc.m_intMultiSpanNumOfPilesY[n + 1]; k++)
                            {
                                msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT[iElemPilecap, 0] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][j, k, nn - 1, 0];
                                msbDoc.m_dbMultiSpanBentPilecapElementNodesFLAT[iElemPilecap, 1] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][j + 1, k, nn - 1, 0];
                                iElemPilecap += 1;
                            }


                        }

                        // The four corner piles (0, 0), (NX − 1, 0), (NX − 1, NY − 1) and (0, NY −
                        // 1) each link to the column base, stored as its number less one. With a
                        // single pile in a direction, the same pile appears in more than one of
                        // these links.
                        lb = 0;
                        lc = 0;
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 0] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][lb, lc, nn - 1, 0];
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 1] = msbDoc.m_intMultiSpanBaseNodes[iCol] - 1;
                        iLinkCap += 1;

                        lb = msbDoc.m_intMultiSpanNumOfPilesX[n + 1] - 1;
                        lc = 0;
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 0] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][lb, lc, nn - 1, 0];
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 1] = msbDoc.m_intMultiSpanBaseNodes[iCol] - 1;
                        iLinkCap += 1;

                        lb = msbDoc.m_intMultiSpanNumOfPilesX[n + 1] - 1;
                        lc = msbDoc.m_intMultiSpanNumOfPilesY[n + 1] - 1;
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 0] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][lb, lc, nn - 1, 0];
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 1] = msbDoc.m_intMultiSpanBaseNodes[iCol] - 1;
                        iLinkCap += 1;

                        lb = 0;
                        lc = msbDoc.m_intMultiSpanNumOfPilesY[n + 1] - 1;
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 0] = msbDoc.m_dbMultiSpanBentSoilSpringNodes[n][i][lb, lc, nn - 1, 0];
                        msbDoc.m_dbMultiSpanBentColumnBasePilecapElementNodesFLAT[iLinkCap, 1] = msbDoc.m_intMultiSpanBaseNodes[iCol] - 1;
                        iLinkCap += 1;
                    }
                }
            }
        }
    }
}
