/*
 * Shows a menu entry as a label, followed by the current option if the item has options, drawn
 * through a text component. Every setter for label, options, selection state or option index calls
 * RefreshText, so the shown text and its color stay in step with the data. Input comes through an
 * input handler component. Only while the item is selected does that input move the option index,
 * clamped to the option range. A select action then plays a sound cue and invokes the OnSelected
 * callback.
 */
using System;
using System.Linq;
using TalneTix.GameFramework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShufflePuckKombat
{
    /**
     * A textual (possibly multiple-choice) menu item that can be selected.
     */
    public class MenuItem : GameObject
    {

        // Render settings
        static float TEXT_SIZE = 0.08f;
        /// <summary>
        /// RefreshText applies these two colors, picking one by IsSelected.
        /// </summary>
        static readonly Color SELECTED_COLOR = Color.White;
        static readonly Color NORMAL_COLOR = Color.DimGray;


        /************* Member Data ***************/

        // Whether the item is currently selected.
        private bool m_IsSelected;

        // The label shown next to the text.
        private String m_Label;

        // A list of options to choose from when selected (optional).
        private String[] m_Options;

        // The currently selected multiple-choice option (valid only if m_Options is non-nullable)
        private int m_SelectedOptionIndex;

        // The text component used to render the text.
        private TextComponent m_Text;

        // Called when the item has been selected.
        public delegate void OnSelectedHandler(MenuItem item);
        /// <summary>
        /// HandleInput invokes this on a select action. It may stay null, which is checked before
        /// the call.
        /// </summary>
        private OnSelectedHandler m_OnSelected;



        /************* Public interface ***************/

        public float Alpha
        {
            get { return m_Text.Alpha; }
            set { m_Text.Alpha = value; }
        }

        public String Label
        {
            get { return m_Label; }
            // Each of these setters calls RefreshText so the displayed text never shows stale
            // data.
            set { m_Label = value; RefreshText(); }
        }

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RefreshText(); }
        }

        public Vector2 Position
        {
            get { return m_Text.Position; }
            set { m_Text.Position = value; }
        }

        public String[] Options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshText(); }
        }

        public OnSelectedHandler OnSelected
        {
            get { return this.m_OnSelected; }
            set { this.m_OnSelected = value; }
        }

        public int SelectedOptionIndex
        {
            get { return m_SelectedOptionIndex; }
            // There is no range check here. RefreshText indexes Options with this value, so when
            // options exist, an index outside 0..Length-1 throws.
            set { m_SelectedOptionIndex = value; RefreshText(); }
        }


        /************ Public methods **************/

        public MenuItem(GameObject parent)
            : base("MenuItem", parent)
        {
            m_IsSelected = false;
            m_Label = "";
            // An empty array rather than null, so RefreshText shows just the label until options
            // are set.
            m_Options = new String[0];
            m_SelectedOptionIndex = 0;

            m_Text = new TextComponent();
            m_Text.Font = GetContentManager().Load<SpriteFont>("Content/Fonts/MenuFont");
            m_Text.HorizontalAlignment = TextHorizontalAlignment.Left;
            m_Text.Size = TEXT_SIZE;
            // m_Text must exist before the RefreshText call below, since RefreshText writes to it.
            this.Components.Add(m_Text);

            InputHandlerComponent input = new InputHandlerComponent();
            input.HandleInput = new InputHandlerComponent.InputHandler(HandleInput);
            Components.Add(input);

            RefreshText();
        }


        /************ Private methods **************/

        private void HandleInput(InputContext context)
        {
            // Unselected items ignore all input, so only the selected item reacts to presses.
            if (!IsSelected) return;

            MenuInputTranslator translator = new MenuInputTranslator(context);

            if (Options != null && Options.Length > 0)
            {
                int NewSelectedOption = SelectedOptionIndex;
                // An increment and a decrement in the same frame cancel each other out.
                if(translator.IsMenuIncrement())
                    NewSelectedOption++;
                if(translator.IsMenuDecrement())
                    NewSelectedOption--;

                // Clamped, not wrapped. With 3 options at index 2, an increment gives 3, which
                // clamps back to 2, so nothing changes and no sound plays.
                if(NewSelectedOption < 0)
                    NewSelectedOption = 0;

                if(NewSelectedOption >= Options.Length)
                    NewSelectedOption = Options.Length - 1;

                // Plays the cue only when the index actually moved.
                if(NewSelectedOption != SelectedOptionIndex)
                {
                    SelectedOptionIndex = NewSelectedOption;
                    Nearest<SoundBankComponent>().PlayCue("MenuOptionMove");
                }
            }


            // Select is checked whether or not the item has options, and it reuses the option-move
            // cue.
            if (translator.IsMenuSelect())
            {
                Nearest<SoundBankComponent>().PlayCue("MenuOptionMove");
                if (OnSelected != null)
                {
                    OnSelected(this);
                }
            }

        }

        private void RefreshText()
        {

            if (Options == null || Options.Length < 1)
            {
                m_Text.Text = Label;
            }
            else
            {
                    // Label and option are joined with no separator. A label "Players: " and
                    // option "2" display as "Players: 2".
                    m_Text.Text = Label + Options[SelectedOptionIndex];
            }

            if (IsSelected)
            {
                m_Text.Color = SELECTED_COLOR;
            }
            else
            {
                m_Text.Color = NORMAL_COLOR;
            }
        }
    }

}
