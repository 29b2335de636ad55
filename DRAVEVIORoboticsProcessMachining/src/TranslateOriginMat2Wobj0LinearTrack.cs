/*
 * Computes the linear track's external axis value for each robot target. The constructor reads the
 * wobj0 and track base frames and the track joint limits. Prepare turns the whole target list into
 * one offset per target when the interpolater is in GantryMotionProjection mode. Translate then
 * writes a value into each target's external axis slot. In that mode Prepare splits the path into
 * stretches of one x direction in the track frame. It maps x linearly onto the range from
 * FirstTargetOffset to LastTargetOffset, and ramps the track through short back-and-forth
 * stretches instead of following them. Translate in that mode needs Prepare to have run first on
 * the same targets, in the same order.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
	using System;
	using System.Collections.Generic;
	using DRAVEVIO.Robotics.Math;
	using DRAVEVIO.Robotics.Process.App;
	using DRAVEVIO.Robotics.Process.Machining;
	using DRAVEVIO.Robotics.Process.Motion;
	using DRAVEVIO.Robotics.RobotStudio.Stations;

	/// <summary>
	/// Sets the linear track's external axis value per target in one of three modes: FixedValue writes a
	/// constant offset, DistanceMapping follows the tool position along the track joint, and GantryMotionProjection uses a
	/// precomputed per-target offset list built by Prepare.
	/// </summary>
	public class TranslateOriginMat2Wobj0LinearTrack : ITranslateOriginMat2Wobj0
	{
		/// <summary>
		/// Source of the mode, offsets and both indices; it stays null when the constructor gets no
		/// track unit.
		/// </summary>
		private LinearTrackInterpolater _interpolater;
		private AngleContinuityInOperation _angleHelper;
		/// <summary>
		/// Filled by Prepare in GantryMotionProjection mode and read by target index in Translate.
		/// </summary>
		private List<double> _offsetList;
		/// <summary>
		/// Component of the track-frame position that DistanceMapping follows, and the joint whose
		/// limits are read.
		/// </summary>
		private int _jointIndex;
		/// <summary>
		/// Slot in TargetInfo.ExAxisValues that Translate writes.
		/// </summary>
		private int _externalAxisIndex;
		/// <summary>
		/// Track joint limits scaled by 1000; DistanceMapping clamps to them.
		/// </summary>
		private double _jointMinLimit;
		private double _jointMaxLimit;
		/// <summary>
		/// Frames start as identity and keep that value when no track unit is given.
		/// </summary>
		private Matrix4 _robBaseFrame = Matrix4.Identity;
		private Matrix4 _wobj0Frame = Matrix4.Identity;
		private Matrix4 _exAxisFrame = Matrix4.Identity;

		public TranslateOriginMat2Wobj0LinearTrack()
		{
		}

		/// <summary>
		/// Frames are read in global coordinates and converted with MatM2MM. A frame that reads as
		/// NaN is stored unconverted.
		/// </summary>
		public TranslateOriginMat2Wobj0LinearTrack(RsWorkObject wobj0, RsMechanicalUnit rsExAxis, ExAxisInterpolater interpolater)
		{
			if (rsExAxis != null)
			{
				this._wobj0Frame = wobj0.ObjectFrame.GlobalMatrix;
				if (!this._wobj0Frame.IsNaN)
				{
					TargetInfoHelper.MatM2MM(ref this._wobj0Frame);
				}
				this._exAxisFrame = rsExAxis.BaseFrame.GlobalMatrix;
				if (!this._exAxisFrame.IsNaN)
				{
					TargetInfoHelper.MatM2MM(ref this._exAxisFrame);
				}
				this._interpolater = interpolater as LinearTrackInterpolater;
				this._jointIndex = this._interpolater.JointIndex;
				this._externalAxisIndex = this._interpolater.ExternalAxisIndex;
				this._angleHelper = new AngleContinuityInOperation(0.0);
				double[] jointLower;
				double[] jointUpper;
				rsExAxis.Mechanism.GetJointLimits(out jointLower, out jointUpper);
				// Multiplied by 1000 so the limits compare with values computed from the converted
				// frames.
				this._jointMinLimit = jointLower[this._jointIndex] * 1000.0;
				this._jointMaxLimit = jointUpper[this._jointIndex] * 1000.0;
			}
		}

		public LinearTrackInterpolater Interpolator
		{
			get
			{
				return this._interpolater;
			}
			set
			{
				this._interpolater = value;
			}
		}

		public List<double> OffsetList
		{
			get
			{
				return this._offsetList;
			}
			set
			{
				this._offsetList = value;
			}
		}

		public void GetBoundInXOfLines(List<KeyMotionLine> lines, out double minX, out double maxX)
		{
			minX = lines[0].StartPoint.Position.x;
			maxX = lines[0].EndPoint.Position.x;
			foreach (KeyMotionLine line in lines)
			{
				double line_Min = Math.Min(line.StartPoint.Position.x, line.EndPoint.Position.x);
				double line_Max = Math.Max(line.StartPoint.Position.x, line.EndPoint.Position.x);
				if (line_Min < minX)
				{
					minX = line_Min;
				}
				if (line_Max > maxX)
				{
					maxX = line_Max;
				}
			}
		}

		/// <summary>
		/// Only GantryMotionProjection mode fills the offset list. It should end with one entry per target, in
		/// target order, because Translate indexes it by target index.
		/// </summary>
		public void Prepare(List<TargetInfo> targets)
		{
			if (this._interpolater.Mode == LinearTrackInterpolationMode.GantryMotionProjection)
			{
				this._offsetList = new List<double>();
				// SimplifyPath needs two points. One target gets FirstTargetOffset, and zero
				// targets leave the list empty.
				if (targets.Count >= 2)
				{
					List<Vector3> points;
					// Lines whose x extent is at most this value count as short back-and-forth
					// stretches that the track does not follow. Longer lines are followed.
					double maxKeepingLength = this._interpolater.ReturnValve;
					// points holds the target positions in the track frame with z flattened. Each
					// line spans targets from its start index to its end index.
					List<KeyMotionLine> mainMotionLines = SimplifyPath(this._exAxisFrame, this._wobj0Frame, targets, 0.0, out points);
					double lines_Min;
					double lines_Max;
					this.GetBoundInXOfLines(mainMotionLines, out lines_Min, out lines_Max);
					// Base mapping used throughout: offset(x) = FirstTargetOffset + offsetOfTrack
					// * (x - lines_Min) / pathLength. Example: with offsets 0 and 1000 and x from
					// 0 to 2000, a point at x = 500 gets 250.
					double pathLength = lines_Max - lines_Min;
					double offsetOfTrack = this._interpolater.LastTargetOffset - this._interpolater.FirstTargetOffset;
					double adaptiveOffset = 0.0;
					if (mainMotionLines.Count != 0)
					{
						if (mainMotionLines.Count == 1)
						{
							// A single line maps every point, including the last, through the base
							// mapping.
							for (int i = 0; i < points.Count; i++)
							{
								this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetOfTrack * (points[i].x - lines_Min) / pathLength);
							}
						}
						else
						{
							KeyMotionLine lastLine = null;
							List<KeyMotionLine> negativeLines = new List<KeyMotionLine>();
							// Each line emits targets from its start or current index up to, but
							// not including, its end index, because the end target is the next
							// line's start. The final target is added once after the loop.
							foreach (KeyMotionLine curLine in mainMotionLines)
							{
								if (curLine.LengthInX() > maxKeepingLength)
								{
									// Short lines before the first long line are held at the track
									// value of that long line's start x.
									if (lastLine == null)
									{
										if (negativeLines.Count > 0)
										{
											adaptiveOffset = this._interpolater.FirstTargetOffset + offsetOfTrack * (curLine.StartX - lines_Min) / pathLength;
											foreach (KeyMotionLine negativeLine in negativeLines)
											{
												for (int i = negativeLine.StartPoint.TargetIndex; i < negativeLine.EndPoint.TargetIndex; i++)
												{
													this._offsetList.Add(adaptiveOffset);
												}
											}
										}
									}
									else
									{
										double lineList_Min;
										double lineList_Max;
										// Two long lines with nothing between them: the rest of
										// the previous line follows the base mapping.
										if (negativeLines.Count == 0)
										{
											for (int j = lastLine.CurTargetIndex; j < lastLine.EndPoint.TargetIndex; j++)
											{
												this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetOfTrack * (points[j].x - lines_Min) / pathLength);
											}
										}
										else
										{
											this.GetBoundInXOfLines(negativeLines, out lineList_Min, out lineList_Max);
											double totalLengthOfLineBetweenCurAndEnd = 0.0;
											foreach (KeyMotionLine negativeLine in negativeLines)
											{
												totalLengthOfLineBetweenCurAndEnd += negativeLine.LengthInX();
											}
											// Same direction with short lines between: the track
											// advances once across the short lines' x range
											// instead of following them back and forth.
											if (lastLine.Direction == curLine.Direction)
											{
												double offsetDiff = offsetOfTrack * (lineList_Max - lineList_Min) / pathLength;
												// adapter is the edge of the short lines' x range
												// that the previous line reaches first. That is the
												// minimum when moving positive and the maximum when
												// moving negative.
												double adapter = lastLine.Direction == MotionDir.Positive ? lineList_Min : lineList_Max;
												// Up to the split, the previous line follows the
												// base mapping. From there the track ramps by
												// offsetDiff over the summed x travel of the rest of
												// that line, the short lines, and the current line
												// up to the far edge.
												lastLine.SplitAtX(adapter, points);
												for (int j = lastLine.CurTargetIndex; j < lastLine.SplitTargetIndex; j++)
												{
													this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetOfTrack * (points[j].x - lines_Min) / pathLength);
												}
												lastLine.CurTargetIndex = lastLine.SplitTargetIndex;
												double tempLengthInX = 0.0;
												adaptiveOffset = this._interpolater.FirstTargetOffset + offsetOfTrack * (adapter - lines_Min) / pathLength;
												// A zero span holds the track constant through the
												// whole section.
												if (offsetDiff == 0.0)
												{
													for (int j = lastLine.CurTargetIndex; j < lastLine.EndPoint.TargetIndex; j++)
													{
														this._offsetList.Add(adaptiveOffset);
													}
													foreach (KeyMotionLine negativeLine in negativeLines)
													{
														for (int j = negativeLine.StartPoint.TargetIndex; j < negativeLine.EndPoint.TargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset);
														}
													}
													curLine.SplitAtX(lineList_Max, points);
													for (int j = curLine.StartPoint.TargetIndex; j < curLine.SplitTargetIndex; j++)
													{
														this._offsetList.Add(adaptiveOffset);
													}
												}
												else
												{
													if (lastLine.Direction == MotionDir.Positive)
													{
														// Example for positive motion: with adapter 100 and
														// lineList_Max 300, the ramp starts at offset(100).
														// It approaches offset(100) + offsetDiff =
														// offset(300), which is the base-mapping value where
														// the current line is split.
														double totalLength = Math.Abs(lastLine.EndX - adapter) + totalLengthOfLineBetweenCurAndEnd + Math.Abs(lineList_Max - curLine.StartX);
														for (int j = lastLine.CurTargetIndex; j < lastLine.EndPoint.TargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset + offsetDiff * (Math.Abs(points[j].x - adapter)) / totalLength);
														}
														tempLengthInX += Math.Abs(lastLine.EndX - adapter);
														foreach (KeyMotionLine negativeLine in negativeLines)
														{
															for (int j = negativeLine.StartPoint.TargetIndex; j < negativeLine.EndPoint.TargetIndex; j++)
															{
																this._offsetList.Add(adaptiveOffset + offsetDiff * (tempLengthInX + Math.Abs(points[j].x - negativeLine.StartX)) / totalLength);
															}
															tempLengthInX = tempLengthInX + negativeLine.LengthInX();
														}
														curLine.SplitAtX(lineList_Max, points);
														for (int j = curLine.StartPoint.TargetIndex; j < curLine.SplitTargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset + offsetDiff * (tempLengthInX + Math.Abs(points[j].x - curLine.StartX)) / totalLength);
														}
													}
													else if (lastLine.Direction == MotionDir.Negative)
													{
														double totalLength = Math.Abs(lastLine.EndX - adapter) + totalLengthOfLineBetweenCurAndEnd + Math.Abs(lineList_Min - curLine.StartX);
														for (int j = lastLine.CurTargetIndex; j < lastLine.EndPoint.TargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset - offsetDiff * (Math.Abs(points[j].x - adapter)) / totalLength);
														}
														tempLengthInX += Math.Abs(lastLine.EndX - adapter);
														foreach (KeyMotionLine negativeLine in negativeLines)
														{
															for (int j = negativeLine.StartPoint.TargetIndex; j < negativeLine.EndPoint.TargetIndex; j++)
															{
																this._offsetList.Add(adaptiveOffset - offsetDiff * (tempLengthInX + Math.Abs(points[j].x - negativeLine.StartX)) / totalLength);
															}
															tempLengthInX = tempLengthInX + negativeLine.LengthInX();
														}
														curLine.SplitAtX(lineList_Min, points);
														for (int j = curLine.StartPoint.TargetIndex; j < curLine.SplitTargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset - offsetDiff * (tempLengthInX + Math.Abs(points[j].x - curLine.StartX)) / totalLength);
														}
													}
												}
												// The rest of the current line, from the split on,
												// is emitted later through the base mapping, once it
												// is the previous line or part of the tail.
												curLine.CurTargetIndex = curLine.SplitTargetIndex;
											}
											else
											{
												// Opposite direction: the previous line is emitted
												// in full. The track then ramps from its value at
												// that line's end toward the value at adapter,
												// across the short lines and the start of the
												// current line.
												for (int j = lastLine.CurTargetIndex; j < lastLine.EndPoint.TargetIndex; j++)
												{
													this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetOfTrack * (points[j].x - lines_Min) / pathLength);
												}
												double tempLengthInX = 0.0;
												double adapter = lastLine.Direction == MotionDir.Positive ? lineList_Min : lineList_Max;
												curLine.SplitAtX(adapter, points);
												double totalLengthOfLineAfterCur = totalLengthOfLineBetweenCurAndEnd + Math.Abs(curLine.StartX - adapter);
												adaptiveOffset = this._interpolater.FirstTargetOffset + offsetOfTrack * (lastLine.EndX - lines_Min) / pathLength;
												// offset is the track span between the previous
												// line's end and adapter. The ramp's sign follows
												// the previous line's direction, so the ramp
												// approaches the base-mapping value of adapter at
												// the split.
												double offset = offsetOfTrack * Math.Abs(lastLine.EndX - adapter) / pathLength;
												// Zero x travel holds the track at the previous
												// line's end value.
												if (totalLengthOfLineAfterCur == 0.0)
												{
													foreach (KeyMotionLine negativeLine in negativeLines)
													{
														for (int j = negativeLine.StartPoint.TargetIndex; j < negativeLine.EndPoint.TargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset);
														}
													}
													for (int j = curLine.StartPoint.TargetIndex; j < curLine.SplitTargetIndex; j++)
													{
														this._offsetList.Add(adaptiveOffset);
													}
												}
												else if (lastLine.Direction == MotionDir.Positive)
												{
													foreach (KeyMotionLine negativeLine in negativeLines)
													{
														for (int j = negativeLine.StartPoint.TargetIndex; j < negativeLine.EndPoint.TargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset - offset * (tempLengthInX + Math.Abs(points[j].x - negativeLine.StartX)) / totalLengthOfLineAfterCur);
														}
														tempLengthInX += negativeLine.LengthInX();
													}
													for (int j = curLine.StartPoint.TargetIndex; j < curLine.SplitTargetIndex; j++)
													{
														this._offsetList.Add(adaptiveOffset - offset * (tempLengthInX + Math.Abs(points[j].x - curLine.StartX)) / totalLengthOfLineAfterCur);
													}
												}
												else
												{
													foreach (KeyMotionLine negativeLine in negativeLines)
													{
														for (int j = negativeLine.StartPoint.TargetIndex; j < negativeLine.EndPoint.TargetIndex; j++)
														{
															this._offsetList.Add(adaptiveOffset + offset * (tempLengthInX + Math.Abs(points[j].x - negativeLine.StartX)) / totalLengthOfLineAfterCur);
														}
														tempLengthInX += negativeLine.LengthInX();
													}
													for (int j = curLine.StartPoint.TargetIndex; j < curLine.SplitTargetIndex; j++)
													{
														this._offsetList.Add(adaptiveOffset + offset * (tempLengthInX + Math.Abs(points[j].x - curLine.StartX)) / totalLengthOfLineAfterCur);
													}
												}
												curLine.CurTargetIndex = curLine.SplitTargetIndex;
											}
										}
									}
									// Only long lines become lastLine; short ones collect until
									// the next long line or the end of the path.
									negativeLines.Clear();
									lastLine = curLine;
								}
								else
								{
									negativeLines.Add(curLine);
								}
							}
							adaptiveOffset = 0.0;
							if (lastLine != null)
							{
								// Tail: the remaining part of the last long line follows the base
								// mapping.
								for (int i = lastLine.CurTargetIndex; i < lastLine.EndPoint.TargetIndex; i++)
								{
									this._offsetList.Add(this._interpolater.FirstTargetOffset + offsetOfTrack * (points[i].x - lines_Min) / pathLength);
								}
								adaptiveOffset = this._interpolater.FirstTargetOffset + offsetOfTrack * (lastLine.EndX - lines_Min) / pathLength;
							}
							// Trailing short lines ramp the track from their first start x to
							// their last end x, in proportion to x travel. If every line was
							// short, this ramp covers the whole path.
							if (negativeLines.Count > 0)
							{
								adaptiveOffset = this._interpolater.FirstTargetOffset + offsetOfTrack * (negativeLines[0].StartX - lines_Min) / pathLength;
								double remainingOffsetDiff = offsetOfTrack * (negativeLines[negativeLines.Count - 1].EndX - negativeLines[0].StartX) / pathLength;
								double tempLengthInX = 0.0;
								double totalLengthOfNegativeLines = 0.0;
								foreach (KeyMotionLine negativeLine in negativeLines)
								{
									totalLengthOfNegativeLines += negativeLine.LengthInX();
								}
								foreach (KeyMotionLine negativeLine in negativeLines)
								{
									for (int i = negativeLine.StartPoint.TargetIndex; i < negativeLine.EndPoint.TargetIndex; i++)
									{
										this._offsetList.Add(adaptiveOffset + remainingOffsetDiff * (tempLengthInX + Math.Abs(points[i].x - negativeLine.StartX)) / totalLengthOfNegativeLines);
									}
									tempLengthInX = tempLengthInX + negativeLine.LengthInX();
								}
								// Entry for the final target, which no line emits; it closes the
								// trailing ramp.
								this._offsetList.Add(adaptiveOffset + remainingOffsetDiff);
								negativeLines.Clear();
							}
							else
							{
								// With no trailing short lines, the final target gets the value at
								// the last long line's end.
								this._offsetList.Add(adaptiveOffset);
							}
						}
					}
				}
				else if (targets.Count == 1)
				{
					this._offsetList.Add(this._interpolater.FirstTargetOffset);
				}
			}
		}

		public void Translate(TargetInfo target, int targetIndex)
		{
			// Targets flagged to ignore the strategy keep their existing external axis value.
			if (target.IgnoreLinearTrackStrategy)
			{
				return;
			}
			else
			{
				if (this._interpolater.Mode == LinearTrackInterpolationMode.FixedValue)
				{
					// FixedValue writes TrackOffset to every target.
					target.ExAxisValues[this._externalAxisIndex] = this._interpolater.TrackOffset;
				}
				else
				{
					if (this._interpolater.Mode == LinearTrackInterpolationMode.DistanceMapping)
					{
						// The target position is passed through TransformPoint with the wobj0 and
						// track frames. The component at _jointIndex, plus TrackOffset, becomes
						// the track value.
						Vector3 temp = target.MatInWobj0.Translation.TransformPoint(this._wobj0Frame, this._exAxisFrame);
						double trackValue = temp[this._jointIndex] + this._interpolater.TrackOffset;
						// A value outside the limits is logged and clamped to the nearer limit.
						if (trackValue < this._jointMinLimit || trackValue > this._jointMaxLimit)
						{
							RALogger.Warning("The external axis joint value of the target exceeds the limit.", new object[0]);
							trackValue = trackValue < this._jointMinLimit ? this._jointMinLimit : this._jointMaxLimit;
						}
						target.ExAxisValues[this._externalAxisIndex] = trackValue;
					}
					else if (this._interpolater.Mode == LinearTrackInterpolationMode.GantryMotionProjection)
					{
						// targetIndex must be the target's position in the list given to Prepare;
						// other modes write nothing.
						target.ExAxisValues[this._externalAxisIndex] = this._offsetList[targetIndex];
					}
					return;
				}
			}
		}

		/// <summary>
		/// Stores the inverse of the given frame, converted by MatM2MM like the other frames.
		/// </summary>
		public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
		{
			this._robBaseFrame = MatRobotBaseFrame.Inverse();
			TargetInfoHelper.MatM2MM(ref this._robBaseFrame);
		}

		/// <summary>
		/// Returns true when both x steps have the same sign, or both are zero. Any other mix,
		/// including a single zero step, counts as a change of direction.
		/// </summary>
		private static bool IsPointsInSameDirection(Vector3 p0, Vector3 p1, Vector3 p2)
		{
			if ((p1.x - p0.x > 0 && p2.x - p1.x > 0) || (p1.x - p0.x < 0 && p2.x - p1.x < 0) || (p1.x - p0.x == 0 && p2.x - p1.x == 0))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves each target position into the track frame, sets z from the given value, and cuts
		/// the path wherever the x direction changes. It needs at least two targets. Example: x =
		/// 0, 10, 20, 15, 5 gives one line over targets 0 to 2 and one over 2 to 4.
		/// </summary>
		public static List<KeyMotionLine> SimplifyPath(Matrix4 trackFrame, Matrix4 wobj0Frame, List<TargetInfo> targets, double z, out List<Vector3> points)
		{
			List<Vector3> pathPoints = new List<Vector3>();
			Vector3 v;
			foreach (TargetInfo target in targets)
			{
				v = target.MatInWobj0.Translation;
				v = v.TransformPoint(wobj0Frame, trackFrame);
				// z is overwritten, so only x and y of the transformed point carry over.
				v.z = z - trackFrame.Translation.z;
				pathPoints.Add(v);
			}
			points = pathPoints;
			List<KeyMotionLine> simplifiedPath = new List<KeyMotionLine>();
			// The test compares the line's start point with the newest step, so a line grows while
			// each step keeps the sign of the line's first step.
			KeyMotionPoint lastPoint = new KeyMotionPoint(pathPoints[0], 0);
			Vector3 lastPos = pathPoints[1];
			for (int i = 2; i < pathPoints.Count; i++)
			{
				Vector3 curPos = pathPoints[i];
				if (!IsPointsInSameDirection(lastPoint.Position, lastPos, curPos))
				{
					// A break point ends one line and starts the next, so consecutive lines share
					// a target index.
					KeyMotionLine line = new KeyMotionLine(lastPoint, new KeyMotionPoint(lastPos, i - 1));
					simplifiedPath.Add(line);
					lastPoint = line.EndPoint;
				}
				lastPos = curPos;
			}
			// The final line always runs to the last point, so the result has at least one line.
			simplifiedPath.Add(new KeyMotionLine(lastPoint, new KeyMotionPoint(lastPos, pathPoints.Count - 1)));
			return simplifiedPath;
		}
	}
}
