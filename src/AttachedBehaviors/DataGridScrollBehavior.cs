/*
 * Rubber-band drag selection for an Xceed DataGridControl. On Loaded the behavior finds a
 * ScrollContentPresenter, either inside the grid or among its ancestors depending on
 * InternalScrollViewer, adds a SelectionAdorner to it and hooks the mouse handlers. A plain left
 * press captures the mouse and records a start point, each move redraws the rectangle and
 * reselects the realized cells or rows it touches, and the release ends the drag and raises
 * DragSelectionFinished. While dragging, AutoScroller scrolls when the pointer leaves the
 * presenter and keeps a running scroll offset so the fixed start point can be moved back into view
 * coordinates.
 */
namespace Ralsatra.Theme.AttachedBehaviors
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.Windows.Interactivity;
	using System.Windows.Media;
	using System.Windows.Threading;
	using Ralsatra.Theme.Utility;
	using Xceed.Wpf.DataGrid;

	/// <summary>
	/// Provides drag selection behavior for a DataGridControl.
	/// </summary>
    [ExcludeFromCodeCoverage]
	public class DataGridScrollBehavior : Behavior<DataGridControl>
	{
		/// <summary>
		/// The dependency property backing the <see cref="RowSelectorUsed"/> CLR property.
		/// </summary>
		public static readonly DependencyProperty RowSelectorUsedProperty = DependencyProperty.Register(
			"RowSelectorUsed",
			typeof(bool),
			typeof(DataGridScrollBehavior),
			new UIPropertyMetadata(false));

		/// <summary>
		/// The dependency property backing the <see cref="InternalScrollViewer"/> CLR property.
		/// </summary>
		public static readonly DependencyProperty InternalScrollViewerProperty = DependencyProperty.Register(
			"InternalScrollViewer",
			typeof(bool),
			typeof(DataGridScrollBehavior),
			new UIPropertyMetadata(true));

		/// <summary>
		/// Set on Loaded; when no presenter is found it stays null, no mouse handlers are attached,
		/// and Unloaded skips its teardown.
		/// </summary>
		private ScrollContentPresenter scrollContentPresenter;
		/// <summary>
		/// True only between a successful capture on press and the following button release;
		/// MouseMove and MouseLeftButtonUp ignore input while it is false.
		/// </summary>
		private bool captureStarted;
		/// <summary>
		/// Stored in presenter coordinates at press time and never moved afterwards;
		/// UpdateSelection shifts it by the scroller's accumulated offset instead.
		/// </summary>
		private Point startPoint;
		/// <summary>
		/// Latest pointer position in presenter coordinates; because the mouse is captured it can
		/// be negative or beyond the presenter size, which is what drives AutoScroller.
		/// </summary>
		private Point endPoint;
		private SelectionAdorner selectionAdorner;
		private AutoScroller scroller;

		/// <summary>
		/// Backing delegate for DragSelectionFinished, written only through the compare-and-swap
		/// accessors below.
		/// </summary>
		private EventHandler<DragSelectionFinishedEventArgs> dragSelectionFinished;

		/// <summary>
		/// Occurs when the drag selection is finished.
		/// </summary>
		public event EventHandler<DragSelectionFinishedEventArgs> DragSelectionFinished
		{
			add
			{
				// Lock-free add: combine the new handler with a snapshot and publish it only if
				// the field still holds that snapshot, otherwise retry with the value another
				// thread stored, so no concurrent subscription is lost.
				var handler = this.dragSelectionFinished;
				EventHandler<DragSelectionFinishedEventArgs> expected;
				do
				{
					expected = handler;
					EventHandler<DragSelectionFinishedEventArgs> newHandler =
						(EventHandler<DragSelectionFinishedEventArgs>)EventHandler.Combine(expected, value);
					handler = System.Threading.Interlocked.CompareExchange(
						ref this.dragSelectionFinished,
						newHandler,
						expected);
				}
				while (handler != expected);
			}

			remove
			{
				// Same compare-and-swap retry loop as add, removing the handler from the snapshot
				// instead of combining it.
				var handler = this.dragSelectionFinished;
				EventHandler<DragSelectionFinishedEventArgs> expected;
				do
				{
					expected = handler;
					EventHandler<DragSelectionFinishedEventArgs> newHandler =
						(EventHandler<DragSelectionFinishedEventArgs>)EventHandler.Remove(expected, value);
					handler = System.Threading.Interlocked.CompareExchange(
						ref this.dragSelectionFinished,
						newHandler,
						expected);
				}
				while (handler != expected);
			}
		}

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
		protected override void OnAttached()
		{
			base.OnAttached();
			// The real setup is deferred to Loaded because the presenter and scroll viewer are
			// template parts that exist only once the visual tree is built.
			this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
			this.AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;
		}

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>
        /// Override this to unhook functionality from the AssociatedObject.
        /// </remarks>
		protected override void OnDetaching()
		{
			base.OnDetaching();
			// Only Loaded and Unloaded are unhooked here; the mouse handlers, scroller and adorner
			// are torn down in Unloaded.
			this.AssociatedObject.Loaded -= this.AssociatedObject_Loaded;
			this.AssociatedObject.Unloaded -= this.AssociatedObject_Unloaded;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="DataGridScrollBehavior"/> is using a row selector.
		/// </summary>
		/// <value>A value indicating whether this <see cref="DataGridScrollBehavior"/> is using a row selector.</value>
		public bool RowSelectorUsed
		{
			get { return (bool)this.GetValue(RowSelectorUsedProperty); }
			set { this.SetValue(RowSelectorUsedProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="DataGridScrollBehavior"/> is using the internal scroll viewer.
		/// </summary>
		/// <value>A value indicating whether this <see cref="DataGridScrollBehavior"/> is using the internal scroll viewer.</value>
		public bool InternalScrollViewer
		{
			get { return (bool)this.GetValue(InternalScrollViewerProperty); }
			set { this.SetValue(InternalScrollViewerProperty, value); }
		}

		private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
		{
			if (this.InternalScrollViewer)
			{
				// Breadth-first search, so the presenter nearest the top of the grid's own
				// template is used.
				this.scrollContentPresenter = FindChild<ScrollContentPresenter>(this.AssociatedObject);
				if (this.scrollContentPresenter != null)
				{
					// The scroller looks up its ScrollViewer the same way, downward in internal
					// mode and upward otherwise, so both refer to the same scrolling host.
					this.scroller = new AutoScroller(this.AssociatedObject, this.InternalScrollViewer);
					this.scroller.OffsetChanged += this.OnOffsetChanged;

					this.selectionAdorner = new SelectionAdorner(this.scrollContentPresenter);
					this.scrollContentPresenter.AdornerLayer.Add(this.selectionAdorner);

					this.AssociatedObject.PreviewMouseLeftButtonDown += this.AssociatedObject_PreviewMouseLeftButtonDown;
					this.AssociatedObject.MouseLeftButtonUp += this.AssociatedObject_MouseLeftButtonUp;
					this.AssociatedObject.MouseMove += this.AssociatedObject_MouseMove;
				}
			}
			else
			{
				// External mode: the grid sits inside an outer scroll viewer, so the presenter is
				// searched among ancestors and the mouse handlers go on that presenter instead of
				// on the grid.
				this.scrollContentPresenter = FindParent<ScrollContentPresenter>(this.AssociatedObject);
				if (this.scrollContentPresenter != null)
				{
					this.scroller = new AutoScroller(this.AssociatedObject, this.InternalScrollViewer);
					this.scroller.OffsetChanged += this.OnOffsetChanged;

					this.selectionAdorner = new SelectionAdorner(this.scrollContentPresenter);
					this.scrollContentPresenter.AdornerLayer.Add(this.selectionAdorner);

					// Removing before adding leaves at most one subscription from this behavior on
					// the presenter even if Loaded runs more than once.
					this.scrollContentPresenter.PreviewMouseLeftButtonDown -= this.AssociatedObject_PreviewMouseLeftButtonDown;
					this.scrollContentPresenter.PreviewMouseLeftButtonDown += this.AssociatedObject_PreviewMouseLeftButtonDown;
					this.scrollContentPresenter.MouseLeftButtonUp -= this.AssociatedObject_MouseLeftButtonUp;
					this.scrollContentPresenter.MouseLeftButtonUp += this.AssociatedObject_MouseLeftButtonUp;
					this.scrollContentPresenter.MouseMove -= this.AssociatedObject_MouseMove;
					this.scrollContentPresenter.MouseMove += this.AssociatedObject_MouseMove;
				}
			}
		}

		private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
		{
			if (this.scrollContentPresenter != null)
			{
				// Stopping first hides the adorner, disables the scroller and raises
				// DragSelectionFinished, whether or not a drag was active.
				this.StopSelection();
				if (this.InternalScrollViewer)
				{
					this.AssociatedObject.PreviewMouseLeftButtonDown -= this.AssociatedObject_PreviewMouseLeftButtonDown;
					this.AssociatedObject.MouseLeftButtonUp -= this.AssociatedObject_MouseLeftButtonUp;
					this.AssociatedObject.MouseMove -= this.AssociatedObject_MouseMove;
				}
				else
				{
					this.scrollContentPresenter.PreviewMouseLeftButtonDown -= this.AssociatedObject_PreviewMouseLeftButtonDown;
					this.scrollContentPresenter.MouseLeftButtonUp -= this.AssociatedObject_MouseLeftButtonUp;
					this.scrollContentPresenter.MouseMove -= this.AssociatedObject_MouseMove;
				}

				// A fresh scroller and adorner are created on the next Loaded, so these are
				// detached rather than reused.
				this.scroller.UnRegister();
				this.scrollContentPresenter.AdornerLayer.Remove(this.selectionAdorner);
			}
		}

		private void AssociatedObject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Drag selection starts only on plain clicks; Ctrl and Shift clicks are left to the
			// grid's own selection handling.
			if ((Keyboard.Modifiers & ModifierKeys.Control) == 0 && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
			{
				Point mousePoint = e.GetPosition(this.scrollContentPresenter);
				// The press must fall inside the presenter's own rectangle in its coordinates.
				if (mousePoint.X >= 0 && mousePoint.X < this.scrollContentPresenter.ActualWidth &&
					mousePoint.Y >= 0 && mousePoint.Y < this.scrollContentPresenter.ActualHeight)
				{
					if (this.InternalScrollViewer)
					{
						this.captureStarted = this.TryCaptureMouse(e);
						if (this.captureStarted)
						{
							this.StartSelection(mousePoint);
						}
					}
					else
					{
						// In external mode the outer presenter can hold more than the grid, so the
						// press must also fall within the grid's bounds.
						Point externalMousePoint = e.GetPosition(this.AssociatedObject);
						if (externalMousePoint.X >= 0 && externalMousePoint.X < this.AssociatedObject.ActualWidth &&
							externalMousePoint.Y >= 0 && externalMousePoint.Y < this.AssociatedObject.ActualHeight)
						{
							this.captureStarted = this.TryCaptureMouse(e);
							if (this.captureStarted)
							{
								this.StartSelection(mousePoint);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clearing the flag first makes any later move or release a no-op until the next press.
		/// </summary>
		private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (this.captureStarted)
			{
				this.captureStarted = false;
				this.scrollContentPresenter.ReleaseMouseCapture();
				this.StopSelection();
			}
		}

		private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.captureStarted)
			{
				this.endPoint = e.GetPosition(this.scrollContentPresenter);
				// Update may scroll at once; the resulting ScrollChanged reaches OnOffsetChanged,
				// which already calls UpdateSelection before the call below repeats it with the
				// same points.
				this.scroller.Update(this.endPoint);

				this.UpdateSelection();
			}
		}

		/// <summary>
		/// Runs after the content scrolled during a drag. The release handler is detached around
		/// the synthetic PreviewMouseUp so that event cannot reach it and end the drag, then the
		/// rectangle is recomputed because the start point moved with the content.
		/// </summary>
		private void OnOffsetChanged(object sender, EventArgs e)
		{
			// This will force to redispatch the mouse move event.
			if (this.InternalScrollViewer)
			{
				this.AssociatedObject.MouseLeftButtonUp -= this.AssociatedObject_MouseLeftButtonUp;
			}
			else
			{
				this.scrollContentPresenter.MouseLeftButtonUp -= this.AssociatedObject_MouseLeftButtonUp;
			}

			MouseButtonEventArgs newEventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, 1, MouseButton.Left)
			{
				RoutedEvent = Mouse.PreviewMouseUpEvent,
				Source = this.AssociatedObject
			};

			this.AssociatedObject.RaiseEvent(newEventArgs);

			if (this.InternalScrollViewer)
			{
				this.AssociatedObject.MouseLeftButtonUp += this.AssociatedObject_MouseLeftButtonUp;
			}
			else
			{
				this.scrollContentPresenter.MouseLeftButtonUp += this.AssociatedObject_MouseLeftButtonUp;
			}

			this.UpdateSelection();
		}

		private void StopSelection()
		{
			// Setting IsEnabled to false on the adorner triggers a redraw in which OnRender draws
			// nothing; disabling the scroller stops its timer and zeroes its offset.
			this.selectionAdorner.IsEnabled = false;
			this.scroller.IsEnabled = false;
			this.dragSelectionFinished?.Invoke(this, new DragSelectionFinishedEventArgs());
		}

		private bool TryCaptureMouse(MouseButtonEventArgs e)
		{
			// Send to target the mouse event.
			Point position = e.GetPosition(this.scrollContentPresenter);
			UIElement inputElement = this.scrollContentPresenter.InputHitTest(position) as UIElement;
			if (inputElement != null)
			{
				MouseButtonEventArgs newEventArgs = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left, e.StylusDevice)
				{
					RoutedEvent = Mouse.MouseDownEvent,
					Source = e.Source
				};

				inputElement.RaiseEvent(newEventArgs);

				// If the forwarded press left another element holding capture, drag selection is
				// abandoned unless that element's exact type is Button; a subclass of Button also
				// returns false. A Button's capture is released so the presenter can take it.
				if (Mouse.Captured != null && Mouse.Captured != this.AssociatedObject)
				{
					// We don't want to capture if something else is in the capture.
					if (Mouse.Captured.GetType() != typeof(Button))
					{
						return false;
					}

					Mouse.Captured.ReleaseMouseCapture();
				}
			}

			// The returned capture result becomes captureStarted; when it is false, no selection
			// starts.
			return this.scrollContentPresenter.CaptureMouse();
		}

		private void StartSelection(Point location)
		{
			// Focus moves to the grid so keyboard input after the drag goes there.
			this.AssociatedObject.Focus();
			this.startPoint = location;
			this.endPoint = location;

			// Both callers reach this point only after the same modifier check passed, so every
			// drag start clears the previous selection.
			if ((Keyboard.Modifiers & ModifierKeys.Control) == 0 && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
			{
				this.AssociatedObject.SelectedItems.Clear();
			}

			// Selects from a zero-size rectangle at the press point before the adorner and
			// scroller are enabled; the scroller offset is zero here because disabling it reset
			// the offset.
			this.UpdateSelection();

			this.selectionAdorner.IsEnabled = true;
			this.scroller.IsEnabled = true;
		}

		private void UpdateSelection()
		{
			// Example: press at (50, 200); the content later scrolls down 60 px, so the offset is
			// (0, 60) and the start becomes (50, 140). With the pointer at (120, 30) the rectangle
			// is x 50, y 30, width 70, height 110.
			Point currentStartPoint = this.scroller.TranslatePoint(this.startPoint);

			// Now, get the containing rectangle
			double x = Math.Min(currentStartPoint.X, this.endPoint.X);
			double y = Math.Min(currentStartPoint.Y, this.endPoint.Y);
			double width = Math.Abs(this.endPoint.X - currentStartPoint.X);
			double height = Math.Abs(this.endPoint.Y - currentStartPoint.Y);
			Rect tempRect = new Rect(x, y, width, height);

			this.selectionAdorner.SetSelectionArea(tempRect);

			// Cell bounds in UpdateSelection(Rect) are measured relative to the grid, so the
			// rectangle corners are converted from presenter coordinates to grid coordinates.
			Point topLeft = this.scrollContentPresenter.TranslatePoint(tempRect.TopLeft, this.AssociatedObject);
			Point bottomRight = this.scrollContentPresenter.TranslatePoint(tempRect.BottomRight, this.AssociatedObject);
			this.UpdateSelection(new Rect(topLeft, bottomRight));
		}

		/// <summary>
		/// Update the cell and row selections based on a rectangular area.
		/// </summary>
		/// <param name="area">The selected area.</param>
		public void UpdateSelection(Rect area)
		{
			// Both selection collections are cleared lazily on the first hit, so an area that
			// touches no realized cell leaves the existing selection unchanged.
			bool cleared = false;
			for (int i = 0; i < this.AssociatedObject.Items.Count; i++)
			{
				// Only items with a realized DataRow container are tested; items without a
				// container are skipped.
				DataRow row = this.AssociatedObject.GetContainerFromItem(this.AssociatedObject.Items[i]) as DataRow;
				if (row != null)
				{
					for (int cIndex = 0; cIndex < row.Cells.Count; cIndex++)
					{
						Cell cell = row.Cells[cIndex];
						// Each cell's bounds are rebuilt in grid coordinates from its top-left
						// corner and actual size, matching the coordinate space of area.
						Point relativeLocation = cell.TranslatePoint(new Point(0, 0), this.AssociatedObject);
						Rect cellRect = new Rect(relativeLocation.X, relativeLocation.Y, cell.ActualWidth, cell.ActualHeight);

						if (cellRect.IntersectsWith(area))
						{
							if (!cleared)
							{
								this.AssociatedObject.SelectedCellRanges.Clear();
								this.AssociatedObject.SelectedItemRanges.Clear();
								cleared = true;
							}

							if (this.AssociatedObject.SelectionUnit == SelectionUnit.Cell)
							{
								// With RowSelectorUsed, column 0 is treated as the row selector:
								// hitting it selects every cell of the row as one range, and the
								// break skips the row's remaining cells.
								if (cIndex != 0 || !this.RowSelectorUsed)
								{
									this.AssociatedObject.SelectedCellRanges.Add(new SelectionCellRange(i, cIndex));
								}
								else
								{
									this.AssociatedObject.SelectedCellRanges.Add(new SelectionCellRange(i, 0, i, row.Cells.Count - 1));
									break;
								}
							}
							else
							{
								// In row selection mode the whole item index is selected whenever
								// any of its cells intersects the area.
								this.AssociatedObject.SelectedItemRanges.Add(new SelectionRange(i, i));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Breadth-first search that returns the first match, including reference itself, or null
		/// when no descendant matches.
		/// </summary>
		private static T FindChild<T>(DependencyObject reference)
			where T : class
		{
			Queue<DependencyObject> queue = new Queue<DependencyObject>();
			queue.Enqueue(reference);

			while (queue.Count > 0)
			{
				DependencyObject current = queue.Dequeue();
				T result = current as T;
				if (result != null)
				{
					return result;
				}

				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
				{
					queue.Enqueue(VisualTreeHelper.GetChild(current, i));
				}
			}

			return null;
		}

		/// <summary>
		/// Walks up the visual parents, excluding child itself, and returns null once the root is
		/// passed without a match.
		/// </summary>
		private static T FindParent<T>(DependencyObject child)
			where T : DependencyObject
		{
			DependencyObject parentObject = VisualTreeHelper.GetParent(child);
			if (parentObject == null)
			{
				return null;
			}

			T parent = parentObject as T;
			if (parent != null)
			{
				return parent;
			}

			return FindParent<T>(parentObject);
		}

		private sealed class SelectionAdorner : Adorner
		{
			private Rect area;

			public SelectionAdorner(UIElement parent)
				: base(parent)
			{
				// Not hit-testable, so presses and moves over the rectangle reach the content
				// beneath it.
				this.IsHitTestVisible = false;
				// IsEnabled is the show/hide switch; toggling it forces OnRender to run again.
				this.IsEnabledChanged += (d, e) => this.InvalidateVisual();
			}

			public Rect GetSelectionArea()
			{
				return this.area;
			}

			public void SetSelectionArea(Rect value)
			{
				this.area = value;
				this.InvalidateVisual();
			}

			protected override void OnRender(DrawingContext drawingContext)
			{
				ParameterValidation.CheckNotNull(drawingContext);

				base.OnRender(drawingContext);

				if (this.IsEnabled)
				{
					// Guidelines at each edge plus 0.5 snap the 1 px pen to device pixels so the
					// border is drawn sharp rather than blurred across two pixels.
					double[] horizontalBorders = new double[] { this.GetSelectionArea().Left + 0.5, this.GetSelectionArea().Right + 0.5 };
					double[] verticalBorders = new double[] { this.GetSelectionArea().Top + 0.5, this.GetSelectionArea().Bottom + 0.5 };
					drawingContext.PushGuidelineSet(new GuidelineSet(horizontalBorders, verticalBorders));
					// The system brush is frozen, so it is cloned before its opacity is changed.
					Brush brush = SystemColors.HighlightBrush.Clone();
					brush.Opacity = 0.4;
					drawingContext.DrawRectangle(
						brush,
						new Pen(SystemColors.HighlightBrush, 1),
						this.GetSelectionArea());
				}
			}
		}

		/// <summary>
		/// Auto scroll when we received the Update() call.
		/// The timer is required to perform continuous scroll when the Mouse stop its movement
		/// (repeat the sequence : MouseMove -> UpdateSelection -> AutoScroll -> Wait for Mouse Move...).
		/// </summary>
		private sealed class AutoScroller
		{
			/// <summary>
			/// Repeats PerformScroll while the pointer stays outside the presenter, so scrolling
			/// continues even when the mouse stops moving.
			/// </summary>
			private readonly DispatcherTimer scrollTimer;
			private readonly DataGridControl itemsControl;
			private readonly ScrollViewer scrollViewer;
			private readonly ScrollContentPresenter scrollContentPresenter;
			private bool isEnabled;

			/// <summary>
			/// Pixel distance the content has scrolled since the scroller was last enabled or
			/// disabled.
			/// </summary>
			private Point offset;
			private Point mousePoint;
			private EventHandler<EventArgs> offsetChanged;

			public AutoScroller(DataGridControl itemsControl, bool internalScrollViewer)
			{
				this.scrollTimer = new DispatcherTimer();
				if (itemsControl == null)
				{
					throw new ArgumentNullException("itemsControl");
				}

				this.itemsControl = itemsControl;
				if (internalScrollViewer)
				{
					// Matches the lookup direction the behavior used for the presenter:
					// descendants in internal mode, ancestors otherwise.
					this.scrollViewer = FindChild<ScrollViewer>(itemsControl);
				}
				else
				{
					this.scrollViewer = FindParent<ScrollViewer>(itemsControl);
				}

				this.scrollViewer.ScrollChanged += this.OnScrollChanged;
				this.scrollContentPresenter = FindChild<ScrollContentPresenter>(this.scrollViewer);
				this.scrollTimer.Tick += (d, e) => this.PerformScroll();
				// The repeat interval follows the user's keyboard repeat speed; see GetRepeatRate.
				this.scrollTimer.Interval = TimeSpan.FromMilliseconds(GetRepeatRate());
			}

			/// <summary>
			/// Occurs when the offset changed.
			/// </summary>
			public event EventHandler<EventArgs> OffsetChanged
			{
				add
				{
					var handler = this.offsetChanged;
					EventHandler<EventArgs> expected;
					do
					{
						expected = handler;
						EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)EventHandler.Combine(expected, value);
						handler = System.Threading.Interlocked.CompareExchange(
							ref this.offsetChanged,
							newHandler,
							expected);
					}
					while (handler != expected);
				}

				remove
				{
					var handler = this.offsetChanged;
					EventHandler<EventArgs> expected;
					do
					{
						expected = handler;
						EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)EventHandler.Remove(expected, value);
						handler = System.Threading.Interlocked.CompareExchange(
							ref this.offsetChanged,
							newHandler,
							expected);
					}
					while (handler != expected);
				}
			}

			/// <summary>
			/// Enables scrolling.
			/// </summary>
			public bool IsEnabled
			{
				get
				{
					return this.isEnabled;
				}

				set
				{
					if (this.isEnabled != value)
					{
						this.isEnabled = value;
						// Any change in either direction stops the timer and zeroes the offset, so
						// each drag starts from no offset and a finished drag stops scrolling.
						this.scrollTimer.IsEnabled = false;
						this.offset = new Point();
					}
				}
			}

			public Point TranslatePoint(Point point)
			{
				// Subtracting the offset moves a point with the content: after scrolling down 60
				// px, a point stored at Y 200 is now drawn at Y 140.
				return new Point(point.X - this.offset.X, point.Y - this.offset.Y);
			}

			public void UnRegister()
			{
				this.scrollViewer.ScrollChanged -= this.OnScrollChanged;
			}

			/// <summary>
			/// While the timer runs, only the point is recorded and the next tick uses it;
			/// otherwise one scroll step happens immediately.
			/// </summary>
			public void Update(Point mousePoint)
			{
				this.mousePoint = mousePoint;
				if (!this.scrollTimer.IsEnabled)
				{
					this.PerformScroll();
				}
			}

			private static int GetRepeatRate()
			{
				// KeyboardSpeed runs from 0 to 31, giving 400 ms at 0 and 400 - 367 = 33 ms at 31;
				// at 15 the product is about 177.6, truncated to 177, for 223 ms.
				return 400 - (int)(SystemParameters.KeyboardSpeed * (367.0 / 31.0));
			}

			private double CalculateOffset(int startIndex, int endIndex)
			{
				// Sums the heights plus top and bottom margins of containers for indices from
				// startIndex up to but excluding endIndex; items without a container add nothing,
				// and equal indices give 0. The loop expects startIndex not to exceed endIndex,
				// which the caller ensures.
				double result = 0.0;

				for (int i = startIndex; i != endIndex; i++)
				{
					FrameworkElement element = this.itemsControl.GetContainerFromItem(this.itemsControl.Items[i]) as FrameworkElement;
					if (element != null)
					{
						result += element.ActualHeight;

						result += element.Margin.Top + element.Margin.Bottom;
					}
				}

				return result;
			}

			private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
			{
				if (this.IsEnabled)
				{
					// Horizontal change is always taken as pixels; only the vertical change is
					// converted below.
					double horizontalOffset = e.HorizontalChange;
					double verticalOffset = e.VerticalChange;

					/* With the NeverContentScroll, the VerticalOffset is directly
                     * used to scroll and the height of the item is not accounted.
                     * It uses a "distance" algorithm, which see the distance traveled in a mouse wheel
                     * event as 3 rows. With our mouse selection, we don't know ahead
                     * how many rows the scroll traveled (if a TimeOut raised the ScrollChanged event).
                     * The only information that we have are the index of the first row before the change
                     * and the index of the first row after the change. We calculate the offset as being the
                     * sum of the height of those rows.
                     */
					if (this.scrollViewer.CanContentScroll)
					{
						// In this mode the offsets count items. Example: scrolling down from 10 to
						// 13 sums rows 10 to 12; scrolling up from 13 to 10 has change -3, so the
						// range is again 10 to 13, negated.
						if (e.VerticalChange < 0)
						{
							int firstItemIndex = (int)e.VerticalOffset;
							int lastItemIndex = (int)(e.VerticalOffset - e.VerticalChange);
							verticalOffset = -this.CalculateOffset(firstItemIndex, lastItemIndex);
						}
						else
						{
							int firstItemIndex = (int)(e.VerticalOffset - e.VerticalChange);
							int lastItemIndex = (int)e.VerticalOffset;
							verticalOffset = this.CalculateOffset(firstItemIndex, lastItemIndex);
						}
					}

					this.offset.X += horizontalOffset;
					this.offset.Y += verticalOffset;

					// Handlers receive a null EventArgs.
					this.offsetChanged?.Invoke(this, null);
				}
			}

			private void PerformScroll()
			{
				bool scrolled = false;
				// At most one line step per axis per call, so a pointer beyond a corner scrolls
				// diagonally.
				if (this.mousePoint.X > this.scrollContentPresenter.ActualWidth)
				{
					this.scrollViewer.LineRight();
					scrolled = true;
				}
				else if (this.mousePoint.X < 0)
				{
					this.scrollViewer.LineLeft();
					scrolled = true;
				}

				if (this.mousePoint.Y > this.scrollContentPresenter.ActualHeight)
				{
					this.scrollViewer.LineDown();
					scrolled = true;
				}
				else if (this.mousePoint.Y < 0)
				{
					this.scrollViewer.LineUp();
					scrolled = true;
				}

				// The timer keeps running only while a scroll happened, so it stops by itself once
				// the pointer is back inside the presenter.
				this.scrollTimer.IsEnabled = scrolled;
			}
		}
	}
}
