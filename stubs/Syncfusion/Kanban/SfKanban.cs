// Stand-in for Syncfusion.SfKanban.Android (SfKanban, KanbanColumn, KanbanModel, KanbanWorkflow, KanbanAdapter…):
// a plain board keeping its columns, cards, workflows and colours; cards sit in the column whose Categories hold
// the card's category (the card property named by ColumnMappingPath). A user's tap on a card is PerformItemTap,
// a user's drag of a card to another category is PerformDrag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Android.Content;
using Android.Views;
using Color = Android.Graphics.Color;

namespace Syncfusion.SfKanban.Android
{
    public partial class SfKanban : ViewGroup
    {
        public SfKanban(Context context) : base(context)
        {
            Columns = new ObservableCollection<KanbanColumn>();
        }

        public ObservableCollection<KanbanColumn> Columns { get; }

        /// <summary>
        /// The cards, kept as given.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// Name of the card property that holds the card's category.
        /// </summary>
        public string ColumnMappingPath { get; set; }

        public double ColumnWidth { get; set; }

        public List<KanbanWorkflow> Workflows { get; set; }

        public List<KanbanColorMapping> IndicatorColorPalette { get; set; }

        public event EventHandler<KanbanTappedEventArgs> ItemTapped;

        public event EventHandler<KanbanDragStartEventArgs> DragStart;

        public event EventHandler<KanbanDragEnterEventArgs> DragEnter;

        public event EventHandler<KanbanDragOverEventArgs> DragOver;

        public event EventHandler<KanbanDragEndEventArgs> DragEnd;

        /// <summary>
        /// What a user's tap on the card does: ItemTapped is raised with the card, its column and its place in
        /// that column.
        /// </summary>
        public void PerformItemTap(object data)
        {
            KanbanColumn column = ColumnOf(CategoryOf(data));
            int index = 0;
            if (ItemsSource != null)
            {
                foreach (object card in ItemsSource)
                {
                    if (ReferenceEquals(card, data))
                    {
                        break;
                    }
                    if (ColumnOf(CategoryOf(card)) == column)
                    {
                        index++;
                    }
                }
            }
            ItemTapped?.Invoke(this, new KanbanTappedEventArgs(column, index, data));
        }

        /// <summary>
        /// What a user's drag of the card onto the column of targetCategory does: DragStart, DragEnter and
        /// DragOver are raised, the card takes the new category when the workflows allow the move (without
        /// workflows for its category every move is allowed), and DragEnd is raised with the category the card
        /// ends in.
        /// </summary>
        public void PerformDrag(object data, object targetCategory)
        {
            object sourceCategory = CategoryOf(data);
            DragStart?.Invoke(this, new KanbanDragStartEventArgs());
            DragEnter?.Invoke(this, new KanbanDragEnterEventArgs());
            DragOver?.Invoke(this, new KanbanDragOverEventArgs());
            object endCategory = sourceCategory;
            if (ColumnOf(targetCategory) != null && IsAllowed(sourceCategory, targetCategory))
            {
                SetCategory(data, targetCategory);
                endCategory = targetCategory;
            }
            DragEnd?.Invoke(this, new KanbanDragEndEventArgs(data, endCategory));
        }

        private bool IsAllowed(object from, object to)
        {
            if (Equals(from, to))
            {
                return true;
            }
            if (Workflows == null)
            {
                return true;
            }
            foreach (KanbanWorkflow workflow in Workflows)
            {
                if (Equals(workflow.Category, from))
                {
                    return workflow.AllowedTransitions != null && workflow.AllowedTransitions.Contains(to);
                }
            }
            return true;
        }

        private KanbanColumn ColumnOf(object category)
        {
            foreach (KanbanColumn column in Columns)
            {
                if (column.Categories != null && column.Categories.Contains(category))
                {
                    return column;
                }
            }
            return null;
        }

        private PropertyInfo CategoryProperty(object data)
        {
            if (data == null || string.IsNullOrEmpty(ColumnMappingPath))
            {
                return null;
            }
            return data.GetType().GetProperty(ColumnMappingPath);
        }

        private object CategoryOf(object data)
        {
            PropertyInfo property = CategoryProperty(data);
            return property == null ? null : property.GetValue(data);
        }

        private void SetCategory(object data, object category)
        {
            PropertyInfo property = CategoryProperty(data);
            if (property != null && property.CanWrite)
            {
                property.SetValue(data, category);
            }
        }
    }

    public partial class KanbanColumn : ViewGroup
    {
        public KanbanColumn(Context context) : base(context)
        {
            ErrorBarSettings = new KanbanErrorBarSettings();
        }

        public string Title { get; set; }

        /// <summary>
        /// The card categories this column shows.
        /// </summary>
        public List<object> Categories { get; set; }

        public int MinimumLimit { get; set; }

        public int MaximumLimit { get; set; }

        public KanbanErrorBarSettings ErrorBarSettings { get; set; }
    }

    /// <summary>
    /// Colours of the bar showing whether a column holds between its minimum and maximum number of cards.
    /// </summary>
    public partial class KanbanErrorBarSettings
    {
        public Color Color { get; set; }

        public Color MaxValidationColor { get; set; }

        public Color MinValidationColor { get; set; }
    }

    public partial class KanbanModel
    {
        public object ID { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public object Category { get; set; }

        public string ImageURL { get; set; }

        public object ColorKey { get; set; }

        public string[] Tags { get; set; }
    }

    /// <summary>
    /// The categories cards of Category may move to.
    /// </summary>
    public partial class KanbanWorkflow
    {
        public object Category { get; set; }

        public List<object> AllowedTransitions { get; set; }
    }

    /// <summary>
    /// The indicator colour of the cards whose ColorKey is key.
    /// </summary>
    public partial class KanbanColorMapping
    {
        private readonly object mKey;
        private readonly Color mColor;

        public KanbanColorMapping(object key, Color color)
        {
            mKey = key;
            mColor = color;
        }
    }

    /// <summary>
    /// Makes the card views of a board.
    /// </summary>
    public partial class KanbanAdapter
    {
        private readonly SfKanban mKanban;

        public KanbanAdapter(SfKanban kanban)
        {
            mKanban = kanban;
        }

        /// <summary>
        /// Fills the holder's view for the card data at position in column.
        /// </summary>
        protected virtual void BindItemView(KanbanColumn column, KanbanItemViewHolder viewHolder, object data, int position)
        {
        }
    }

    public partial class KanbanItemViewHolder
    {
        public View ItemView { get; set; }
    }

    public partial class KanbanTappedEventArgs : EventArgs
    {
        public KanbanTappedEventArgs(KanbanColumn column, int index, object data)
        {
            Column = column;
            Index = index;
            Data = data;
        }

        public KanbanColumn Column { get; }

        public int Index { get; }

        public object Data { get; }
    }

    public partial class KanbanDragStartEventArgs : EventArgs
    {
    }

    public partial class KanbanDragEnterEventArgs : EventArgs
    {
    }

    public partial class KanbanDragOverEventArgs : EventArgs
    {
    }

    public partial class KanbanDragEndEventArgs : EventArgs
    {
        public KanbanDragEndEventArgs(object data, object targetCategory)
        {
            Data = data;
            TargetCategory = targetCategory;
        }

        public object Data { get; }

        public object TargetCategory { get; }
    }
}
