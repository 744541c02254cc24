using System.Collections.Generic;
using System.Linq;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Dialogs
{
    /// <summary>
    /// Lists what the loaded drawing refers to but the device lacks, kind by kind.
    /// </summary>
    public class MissingDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// The kinds the drawing core counts missing items of: fonts, external references and
        /// textures.
        /// </summary>
        public static readonly int[] MissingTypes = { 0, 1, 2 };

        public MissingDialogViewModel()
        {
            var drawingController = InstanceResolver.Resolve<IDrawingController>();
            Missings = MissingTypes
                .SelectMany(type => Enumerable.Range(0, drawingController.GetMissingsCount(type))
                    .Select(index => drawingController.GetMissingName(type, index)))
                .ToList();
        }

        public List<string> Missings { get; private set; }
    }
}
