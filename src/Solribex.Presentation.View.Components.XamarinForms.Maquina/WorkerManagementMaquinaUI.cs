/*
 * Mirrors three bindable collections of machine-domain objects (controllers, working devices and
 * per-application devices) into the worker model reached through the base class's
 * WorkManagement.Worker. Assigning a collection property runs a static callback that detaches
 * handlers from the old collection, attaches them to the new one and its items, and builds worker
 * controllers, device workings and sections for controllers already present. Later collection
 * events add, replace or remove worker objects and map outlines, while item property changes move
 * device markers or change the selection. Each per-application device carries eight alarm and
 * telemetry collections, whose Add events push geometries into the worker controller with the same
 * identity and redraw it, and whose Reset events clear that controller's layer. Nothing is wired
 * while WorkManagement is null, and CreateController expects DispositivosTrabalhando and at least
 * one worker shape to be in place before controllers arrive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarme.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.ApontamentosAlarmeResumido.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.GeoWorker.KdTree;
using Solribex.Presentation.View.Components.GeoWorker.Types;
using Solribex.Presentation.View.Components.GeoWorker.WorkerSettings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhando;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Drawing.Presentation.XF;
using Solribex.Mathematics.Model;
using Solribex;

namespace Solribex.Presentation.View.Components.XamarinForms.Maquina
{
      /// <summary>
      /// Classe que mantem o gerenciamento do Trabalho em que o programa esta imerso.
      /// </summary>

    /// <summary>
    /// Implements the <see cref="WorkerManagementUI" />
    /// </summary>
    /// <seealso cref="WorkerManagementUI" />
    public class WorkerManagementMaquinaUI : WorkerManagementUI
  {
    /// <summary>
    /// Identifica a Coleção de Dispositivo a ser controlado.
    /// <para>O tipo da Propriedade é ObservableCollection</para><see cref="ObservableCollection{T}"/>
    /// </summary>
    /// <value>Requres ObservableCollection .</value>
    /// <remarks>> 11/23/2021: Created.</remarks>
    public static readonly BindableProperty ControladoresProperty = BindableProperty.Create(propertyName: "Controladores", returnType: typeof(ObservableCollection<Controlador>), declaringType: typeof(WorkerManagementMaquinaUI),
    defaultBindingMode: BindingMode.TwoWay, propertyChanged: ControladoresPropertyChanged);

    /// <summary>
    /// Identifica a Coleção de DispositivosTrabalhando na Propriedade Binding.
    /// <para>O tipo da Propriedade é ObservableCollection</para><see cref="ObservableCollection{T}"/>
    /// </summary>
    /// <value>Requres ObservableCollection .</value>
    /// <remarks>> 11/23/2021: Created.</remarks>
    public static readonly BindableProperty DispositivosTrabalhandoProperty = BindableProperty.Create(propertyName: "DispositivosTrabalhando", returnType: typeof(ObservableCollection<DispositivoTrabalhando>), declaringType: typeof(WorkerManagementMaquinaUI),
    defaultBindingMode: BindingMode.TwoWay, propertyChanged: DispositivosTrabalhandoPropertyChanged);

    /// <summary>
    /// Identifica a Coleção de DispositivosTrabalhandoPorAplicacao a ser controlado.
    /// <para>O tipo da Propriedade é ObservableCollection</para><see cref="ObservableCollection{T}"/>
    /// </summary>
    /// <value>Requres ObservableCollection .</value>
    /// <remarks>> 11/23/2021: Created.</remarks>
    public static readonly BindableProperty DispositivosTrabalhandoPorAplicacaoProperty = BindableProperty.Create(propertyName: "DispositivosTrabalhandoPorAplicacao", returnType: typeof(ObservableCollection<DispositivoTrabalhandoPorAplicacao>), declaringType: typeof(WorkerManagementMaquinaUI),
    defaultBindingMode: BindingMode.TwoWay, propertyChanged: DispositivosTrabalhandoPorAplicacaoPropertyChanged);

    /// <summary>
    /// Identifica a propriedade que define qual foi o dispositivo selecionado
    /// </summary>
    /// <value>Requres DispositivoTrabalhando .</value>
    /// <remarks>> 11/23/2021: Created.</remarks>
    public static readonly BindableProperty DispositivoTrabalhandoSelecionadoProperty = BindableProperty.Create(propertyName: "DispositivoTrabalhandoSelecionado", returnType: typeof(DispositivoTrabalhando), declaringType: typeof(WorkerManagementMaquinaUI),
    defaultBindingMode: BindingMode.TwoWay, propertyChanged: DispositivosTrabalhandoSelecionadoPropertyChanged);

    /// <summary>
    /// Inicializa uma nova instância da classe <see cref="WorkerManagementMaquinaUI"/>.
    /// </summary>
    /// <remarks>> 11/23/2021: Created.</remarks>
    public WorkerManagementMaquinaUI()
    {

    }

    /// <summary>
    /// Obtém ou define a controladores.
    /// </summary>
    /// <value>Restrição: ObservableCollection{Controlador}.</value>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    public ObservableCollection<Controlador> Controladores
    {
      // Returns whatever collection was last stored through the bindable property, or null before
      // any assignment, since the property is created without a default value.
      get { return (ObservableCollection<Controlador>)GetValue(ControladoresProperty); }
      set
      {
        // Reassigning the instance already stored returns here, so neither the static callback nor
        // the extra PropertyChanged notification runs a second time for the same collection.
        if (Object.Equals(Controladores, value))
        {
          return;
        }

        // SetValue runs ControladoresPropertyChanged with the old and new collections before
        // OnPropertyChanged raises the notification, so bindings only see the new value after the
        // worker has been rewired.
        SetValue(ControladoresProperty, value); OnPropertyChanged(nameof(Controladores));
      }
    }

    /// <summary>
    /// Obtém ou define a propriedade que identifica a Coleção de DispositivosTrabalhando na Propriedade Binding.
    /// <para>O tipo da Propriedade é ObservableCollection</para><see cref="ObservableCollection{T}"/>
    /// </summary>
    public ObservableCollection<DispositivoTrabalhando> DispositivosTrabalhando
    {
      // Cast of the stored value; CreateController and every telemetry handler read this
      // collection, so it needs to be non-null before controllers or telemetry arrive.
      get { return (ObservableCollection<DispositivoTrabalhando>)GetValue(DispositivosTrabalhandoProperty); }
      set
      {
        // Same early return as Controladores: assigning the current instance again does not rerun
        // DispositivosTrabalhandoPropertyChanged.
        if (Object.Equals(DispositivosTrabalhando, value))
        {
          return;
        }

        // Setting the value drives DispositivosTrabalhandoPropertyChanged, which moves the
        // collection and per-item subscriptions over to the new instance.
        SetValue(DispositivosTrabalhandoProperty, value); OnPropertyChanged(nameof(DispositivosTrabalhando));
      }
    }

    /// <summary>
    /// Obtém ou define o dispositivo trabalhando selecionado.
    /// </summary>
    /// <value>A instância do DispositivoTrabalhando.</value>
    /// <remarks>> 20/07/2022: Criado.</remarks>
    public DispositivoTrabalhando DispositivoTrabalhandoSelecionado
    {
      // Null until a device is selected; CreateController compares each controller's identity with
      // this value to decide whether its marker starts selected.
      get { return (DispositivoTrabalhando)GetValue(DispositivoTrabalhandoSelecionadoProperty); }
      set
      {
        // Selecting the device already selected is ignored, so SelectDeviceWorking is not called
        // twice for it.
        if (Object.Equals(DispositivoTrabalhandoSelecionado, value))
        {
          return;
        }

        // SetValue triggers DispositivosTrabalhandoSelecionadoPropertyChanged, which forwards the
        // selection to the worker only when a matching controller exists.
        SetValue(DispositivoTrabalhandoSelecionadoProperty, value); OnPropertyChanged(nameof(DispositivoTrabalhandoSelecionado));
      }
    }

    /// <summary>
    /// Obtém ou define os dispositivos trabalhando por aplicação.
    /// </summary>
    /// <value>Os dispositivos trabalhando por aplicação.</value>
    /// <remarks>> 21/07/2022: Criado.</remarks>
    public ObservableCollection<DispositivoTrabalhandoPorAplicacao> DispositivosTrabalhandoPorAplicacao
    {
      // The alarm and telemetry handlers search this collection by device identity to read the
      // visibility flags of each data group.
      get { return (ObservableCollection<DispositivoTrabalhandoPorAplicacao>)GetValue(DispositivosTrabalhandoPorAplicacaoProperty); }
      set
      {
        // A repeated assignment of the same collection returns without resubscribing, which keeps
        // the eight collection handlers per item from being attached twice.
        if (Object.Equals(DispositivosTrabalhandoPorAplicacao, value))
        {
          return;
        }

        // The callback fired by this SetValue replays the old items as a Remove and the new items
        // as an Add, so subscriptions follow the collection instance.
        SetValue(DispositivosTrabalhandoPorAplicacaoProperty, value); OnPropertyChanged(nameof(DispositivosTrabalhandoPorAplicacao));
      }
    }

    /// <summary>
    /// Caso haja mudança de valores nas propriedades ControladoresProperty.
    /// </summary>
    /// <param name="bindable">Objeto enviado no evento.</param>
    /// <param name="oldValue">Valor antigo do objeto.</param>
    /// <param name="newValue">Novo valor dado ao objeto.</param>
    /// <remarks>> 11/23/2021: Created.</remarks>
    private static void ControladoresPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      // Property-changed callbacks are static, so the instance is recovered from the bindable; the
      // reference comparison below skips the case where both values are the same object.
      var control = bindable as WorkerManagementMaquinaUI;
      if (control != null && oldValue != newValue)
      {
        // A null or differently typed old value leaves this as null and the detach step is
        // skipped, which covers the first assignment.
        var _oldValue = oldValue as ObservableCollection<Controlador>;
        // Detaching happens only while WorkManagement exists, because the worker controller list
        // cleared below is reached through it.
        if (_oldValue != null && control != null && control.WorkManagement != null)
        {
          // Removing the collection handler stops later additions or removals in the discarded
          // collection from creating or deleting worker controllers.
          _oldValue.CollectionChanged -= control.Controladores_CollectionChanged;

          // Remove the event from each
          foreach (Controlador item in _oldValue)
          {
            // Each old controller also loses its property handler, so a status change on a
            // discarded controller no longer changes the worker selection.
            item.PropertyChanged -= control.Controlador_PropertyChanged;
          }

          // Empties the base class controller list so the new collection can rebuild it from its
          // own items.
          control.Controllers.Clear();
        }

        // Assigning null ends here after the detach step, leaving the worker without controllers.
        var _newValue = newValue as ObservableCollection<Controlador>;
        if (_newValue != null && control != null && control.WorkManagement != null)
        {
          // The collection handler is attached before the existing items are processed; items
          // added afterwards go through Controladores_CollectionChanged instead.
          _newValue.CollectionChanged += control.Controladores_CollectionChanged;

          // Subscribe to the event for each new value
          foreach (Controlador item in _newValue)
          {
            // Controllers present at assignment time raise no Add event, so their worker
            // controller, device marker and sections are built directly here.
            control.CreateController(item);
            item.PropertyChanged += control.Controlador_PropertyChanged;
          }
        }
      }
    }

    /// <summary>
    /// Caso haja mudança de valores nas propriedades DispositivosTrabalhandoProperty.
    /// </summary>
    /// <param name="bindable">Objeto enviado no evento.</param>
    /// <param name="oldValue">Valor antigo do objeto.</param>
    /// <param name="newValue">Novo valor dado ao objeto.</param>
    /// <remarks>> 11/23/2021: Created.</remarks>
    private static void DispositivosTrabalhandoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      // Same recovery of the instance as for controllers; a value that is not this control type is
      // ignored.
      var control = bindable as WorkerManagementMaquinaUI;
      if (control != null && oldValue != newValue)
      {
        var _oldValue = oldValue as ObservableCollection<DispositivoTrabalhando>;
        // Detaching requires WorkManagement, since the device workings list cleared below belongs
        // to the worker.
        if (_oldValue != null && control != null && control.WorkManagement != null)
        {
          // Stops outline creation for devices added later to the discarded collection.
          _oldValue.CollectionChanged -= control.DispositivosTrabalhando_CollectionChanged;

          // Remove the event from each
          foreach (DispositivoTrabalhando item in _oldValue)
          {
            // Old devices stop moving worker markers when their Status changes.
            item.PropertyChanged -= control.DispositivoTrabalhando_PropertyChanged;
          }

          // Removes every device marker, including those created by CreateController, so markers
          // for the old collection do not remain on the map.
          control.DeviceWorkings.Clear();
        }

        var _newValue = newValue as ObservableCollection<DispositivoTrabalhando>;
        if (_newValue != null && control != null && control.WorkManagement != null)
        {
          // Later additions to the new collection create outline shapes through
          // DispositivosTrabalhando_CollectionChanged.
          _newValue.CollectionChanged += control.DispositivosTrabalhando_CollectionChanged;

          // Subscribe to the event for each new value
          foreach (DispositivoTrabalhando item in _newValue)
          {
            // Devices already in the collection only gain the Status subscription here; outlines
            // are built in the Add branch of the collection handler, which these items do not pass
            // through.
            item.PropertyChanged += control.DispositivoTrabalhando_PropertyChanged;
          }
        }
      }
    }

    /// <summary>
    /// Caso haja mudança de valores na propriedade DispositivoTrabalhandoSelecionado.
    /// </summary>
    /// <param name="bindable">Objeto enviado no evento.</param>
    /// <param name="oldValue">Valor antigo do objeto.</param>
    /// <param name="newValue">Novo valor dado ao objeto.</param>
    /// <remarks>> 20/07/2022: Criado.</remarks>
    private static void DispositivosTrabalhandoSelecionadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      // The selection callback needs the control instance to reach its controllers and worker.
      var control = bindable as WorkerManagementMaquinaUI;
      DispositivoTrabalhando dispTrabalho;
      // The condition also casts the new value, so clearing the selection to null or storing
      // another type does nothing and the previous worker selection is left as is.
      if (control != null && oldValue != newValue &&
          (dispTrabalho = newValue as DispositivoTrabalhando) != null) {
        // Without any worker controller there is nothing to select, so the lookups are skipped.
        if (control.Controllers != null && control.Controllers.Any() && dispTrabalho != null) {
          // The working device identity in string form is the key used for worker controllers and
          // device workings, matching the id CreateController gives them.
          var idTrabalho = dispTrabalho.Identidade.Valor.ToString();
          var dwWorker = control.DeviceWorkings.FirstOrDefault(dw => dw.Id == idTrabalho);
          // A controller is found only if a Controlador with the same device identity has gone
          // through CreateController.
          var cWorker = control.Controllers.FirstOrDefault(dw => dw.Id == idTrabalho);

          if (cWorker != null) {
            // Selection is forwarded to the worker by id only when that controller exists; a
            // device with no controller stays unselected in the worker even though the bindable
            // property holds it.
            control.WorkManagement.Worker.SelectDeviceWorking(idTrabalho);
          }
        }
      }
    }

    /// <summary>
    /// Caso haja mudança de valores nas propriedades DispositivosTrabalhandoPorAplicacaoProperty.
    /// </summary>
    /// <param name="bindable">Objeto enviado no evento.</param>
    /// <param name="oldValue">Valor antigo do objeto.</param>
    /// <param name="newValue">Novo valor dado ao objeto.</param>
    /// <remarks>> 11/23/2021: Created.</remarks>
    private static void DispositivosTrabalhandoPorAplicacaoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
      // Same instance recovery and reference comparison as the other collection callbacks.
      var control = bindable as WorkerManagementMaquinaUI;
      if (control != null && oldValue != newValue)
      {
        var _oldValue = oldValue as ObservableCollection<DispositivoTrabalhandoPorAplicacao>;
        // Handlers are detached only while WorkManagement exists.
        if (_oldValue != null && control != null && control.WorkManagement != null)
        {
          // The collection handler comes off first, so the synthetic Remove below is the last
          // event this handler sees from the old collection.
          _oldValue.CollectionChanged -= control.DispositivosTrabalhandoPorAplicacao_CollectionChanged;

          // Remove the event from each
          foreach (DispositivoTrabalhandoPorAplicacao item in _oldValue)
          {
            // Item property handlers are removed in step with the collection handler.
            item.PropertyChanged -= control.DispositivoTrabalhandoPorAplicacao_PropertyChanged;
          }

          // Replays the whole old collection as one Remove event; ToList takes a snapshot, and the
          // handler then detaches all eight alarm and telemetry subscriptions from every old item.
          control.DispositivosTrabalhandoPorAplicacao_CollectionChanged(_oldValue, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _oldValue.ToList()));
        }

        var _newValue = newValue as ObservableCollection<DispositivoTrabalhandoPorAplicacao>;
        // A null new value stops here, leaving no per-application device subscribed.
        if (_newValue != null && control != null && control.WorkManagement != null)
        {
          // Additions made later to the new collection reach the handler through this
          // subscription.
          _newValue.CollectionChanged += control.DispositivosTrabalhandoPorAplicacao_CollectionChanged;

          // Subscribe to the event for each new value
          foreach (DispositivoTrabalhandoPorAplicacao item in _newValue)
          {
            // Each existing item gains its property handler before the synthetic Add.
            item.PropertyChanged += control.DispositivoTrabalhandoPorAplicacao_PropertyChanged;
          }
          // Existing items raise no Add event of their own, so a synthetic Add with a snapshot of
          // all of them makes the handler subscribe their alarm and telemetry collections exactly
          // as it does for later additions.
          control.DispositivosTrabalhandoPorAplicacao_CollectionChanged(_newValue, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _newValue.ToList()));
        }
      }
    }

    /// <summary>
    /// Caso haja mudança de valores na coleca de Controladores.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void Controladores_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
      // Bindings are notified for every action, including Move and Reset, which make no other
      // change here.
      this.OnPropertyChanged(nameof(Controladores));

      // Add builds the worker objects for each new controller and starts watching its properties.
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
          foreach (Controlador item in e.NewItems)
          {
            // Builds the worker controller, its device marker and sections; the matching working
            // device has to be in DispositivosTrabalhando by then.
            CreateController(item);
            item.PropertyChanged += Controlador_PropertyChanged;
          }
        }
      else if (e.Action == NotifyCollectionChangedAction.Remove)
      {
          // Remove takes out the worker controller and device marker whose id is the removed
          // controller's device identity.
          foreach (Controlador item in e.OldItems)
          {
              // The device identity in string form is the id that CreateController gave both
              // worker objects.
              var deviceId = item.Identidade.IdentidadeDispositivo.Valor.ToString();
              // Looked up in the base class list, while the removal below goes through
              // WorkManagement.Worker.Controllers.
              var removerController = this.Controllers.FirstOrDefault(c => c.Id == deviceId);
              var removerDisp = this.DeviceWorkings.FirstOrDefault(dw => dw.Id == deviceId);

              // Controllers without a worker counterpart are skipped instead of attempting a
              // removal.
              if (removerController != null)
                this.WorkManagement.Worker.Controllers.Remove(removerController);

              // The device marker is removed separately, because CreateController created it
              // alongside the controller under the same id.
              if (removerDisp != null)
                this.WorkManagement.Worker.DeviceWorkings.Remove(removerDisp);

              // Unsubscribing stops a removed controller from still changing the worker selection.
              item.PropertyChanged -= Controlador_PropertyChanged;
          }
      }
      else if (e.Action == NotifyCollectionChangedAction.Replace)
      {
          // Replace first tears down the worker objects for the outgoing controllers, looking the
          // controller up directly in the worker list.
          foreach (Controlador item in e.OldItems)
          {
              var deviceId = item.Identidade.IdentidadeDispositivo.Valor.ToString();
              var removerController = this.WorkManagement.Worker.Controllers.FirstOrDefault(c => c.Id == deviceId);
              var removerDisp = this.DeviceWorkings.FirstOrDefault(dw => dw.Id == deviceId);

              if (removerController != null)
                this.WorkManagement.Worker.Controllers.Remove(removerController);

              if (removerDisp != null)
                this.WorkManagement.Worker.DeviceWorkings.Remove(removerDisp);

              // The outgoing controller stops driving selection.
              item.PropertyChanged -= Controlador_PropertyChanged;
          }

          // The incoming controllers are then built exactly as in the Add branch, so a replaced
          // controller ends up with fresh worker objects.
          foreach (Controlador item in e.NewItems)
          {
              CreateController(item);
              item.PropertyChanged += Controlador_PropertyChanged;
          }
      }
    }

    /// <summary>
    /// Cria o DeviceController e o DeviceWorking
    /// </summary>
    /// <param name="controlador"></param>
    /// <remarks>> 21/07/2022: Criado.</remarks>
    private void CreateController(Controlador controlador) {
        // Worker objects for this controller all share this id, the string form of its device
        // identity.
        var controladorId = controlador.Identidade.IdentidadeDispositivo.Valor.ToString();
        // Links the controller to the working device with the same identity; the heading and
        // visibility below come from that device.
        var controladorTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor.ToString() == controladorId);
        // Null when nothing is selected, so no controller starts selected in that case.
        var dispWorking = DispositivoTrabalhandoSelecionado?.Identidade.Valor.ToString();
        // The work session offset is the position handed to the worker controller.
        var position = controlador.ConfiguracaoControlador.SessaoDeTrabalho.Deslocamento;
        // The marker's initial coordinates are the centroid of the first worker shape, X as
        // longitude and Y as latitude, so at least one shape has to exist first.
        var lon = WorkManagement.Worker.Shapes.FirstOrDefault().Centroid.X;
        var lat = WorkManagement.Worker.Shapes.FirstOrDefault().Centroid.Y;
        // Starting heading of the marker, taken from the working device's position sensor status.
        var heading = controladorTrabalhando.Status.StatusSensorPosicao.Heading.Value;
        // The work session sections become the controller's sections in the loop below.
        var secoes = controlador.ConfiguracaoControlador.SessaoDeTrabalho.Secoes;
        var defaultWorkingWidth = WorkManagement.Worker.DeviceWorkingDefaultWidth;
        var defaultWorkingHeight = WorkManagement.Worker.DeviceWorkingDefaultHeight;
        var workingIsVisible = controladorTrabalhando.Visivel;
        // Starts the marker selected only when this controller is the selected working device; for
        // example ids "7" and "7" give true, and a null selection gives false.
        var workingIsSelected = controladorId == dispWorking ? true : false;
        // Registers the worker controller under the id with Power status and a fixed red colour.
        this.WorkManagement.Worker.CreateAndAddController(controladorId, position, null, true, DeviceControllerStatus.Power, true, Color.FromRgb(0xE0, 0x00, 0x00).ToVColor());
        // Adds a triangle marker using the default size, the first shape's centroid with latitude
        // negated, the selection flag and the device visibility.
        this.WorkManagement.Worker.CreateAndAddDeviceWorking(controladorId, DeviceWorkingGraph.Triangle, heading, defaultWorkingHeight, -lat, lon, workingIsSelected, 0.0, workingIsVisible, defaultWorkingWidth);
        foreach (var secao in secoes) {
            var _pos = secao.Deslocamento;
            var _largura = secao.Largura.Value;
            var height = secao.Largura.Value;
            var sectionStatus = secao.Status ? SectionStatus.Up : SectionStatus.Down;

            // Each section is registered with its offset and with Largura passed as both height
            // and width; Status true gives Up and false gives Down, so a section with Largura 3
            // and Status true becomes an Up section 3 by 3.
            this.WorkManagement.Worker.CreateAndAddControllerSection(controladorId, _pos, height, _largura, sectionStatus);
        }
    }

    /// <summary>
    /// Caso haja mudança de valores na coleca de Dispositivo a ser controlado.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void DispositivosTrabalhando_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
      // Bindings are notified for every action, while only Add changes the map.
      this.OnPropertyChanged(nameof(DispositivosTrabalhando));

      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        // Each added device gets a map outline unless one with its id already exists, and its
        // Status changes start moving its marker.
        foreach (DispositivoTrabalhando item in e.NewItems)
        {
          // The outline uses the same string id as the device markers and controllers.
          var id = item.Identidade.Valor.ToString();
          // Adding the same device twice therefore produces a single outline.
          if (!WorkManagement.Worker.Shapes.Where(s => s.Id == id).Any()) {
            // The outline is one polygon shape holding the device work contour converted to
            // degrees.
            var shape = new ShapeMap(ShapeType.Polygon);
            var polyShape = shape.NewShape();
            shape.Shapes.Add(polyShape);
            (polyShape as PolygonShape).Polygons.Add(item.Trabalho.Contorno.ToDegreePolygon());
            // Wraps the map in a ShapeGraph under the device id and adds it to this control's
            // shape list, which the telemetry handlers test before accepting continuous data.
            this.Shapes.Add(new ShapeGraph(id, true, shape));
          }

          // Devices that reach the collection after assignment subscribe here; items removed from
          // it keep this handler, since only Add is handled.
          item.PropertyChanged += DispositivoTrabalhando_PropertyChanged;
        }
      }
    }

    /// <summary>
    /// Caso haja mudança de valores na coleca de DispositivoTrabalhandoPorAplicacao.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void DispositivosTrabalhandoPorAplicacao_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
      // Add wires all eight alarm and telemetry collections of each new item to the handlers
      // below, so their changes are drawn on the worker controller with the same device identity.
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (DispositivoTrabalhandoPorAplicacao item in e.NewItems)
        {
          // Subscvreve para todas as mudancas de dispositivoTrabalhandoAplicacao
          item.ColecaoApontamentoAlarme.Alarmes.CollectionChanged += Alarmes_CollectionChanged;
          item.ColecaoApontamentoAlarmeResumido.Alarmes.CollectionChanged += AlarmesResumidos_CollectionChanged;
          item.ColecaoTelemetriaPontual.Telemetrias.CollectionChanged += TelemetriasPotuais_CollectionChanged;
          item.ColecaoTelemetriaPontualResumida.Telemetrias.CollectionChanged += TelemetriasPotuaisResumidas_CollectionChanged;
          item.ColecaoTelemetriaIntermitente.Telemetrias.CollectionChanged += TelemetriasIntermitentes_CollectionChanged;
          item.ColecaoTelemetriaIntermitenteResumida.Telemetrias.CollectionChanged += TelemetriasIntermitentesResumidas_CollectionChanged;
          item.ColecaoTelemetriaContinua.Telemetrias.CollectionChanged += TelemetriasContinuas_CollectionChanged;
          item.ColecaoTelemetriaContinuaResumida.Telemetrias.CollectionChanged += TelemetriasContinuasResumidas_CollectionChanged;
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        // Remove detaches the same eight handlers, so data arriving for a removed device is no
        // longer drawn.
        foreach (DispositivoTrabalhandoPorAplicacao item in e.OldItems)
        {
          // Cancela a inscrição em todas as mudancas de dispositivoTrabalhandoAplicacao
          item.ColecaoApontamentoAlarme.Alarmes.CollectionChanged -= Alarmes_CollectionChanged;
          item.ColecaoApontamentoAlarmeResumido.Alarmes.CollectionChanged -= AlarmesResumidos_CollectionChanged;
          item.ColecaoTelemetriaPontual.Telemetrias.CollectionChanged -= TelemetriasPotuais_CollectionChanged;
          item.ColecaoTelemetriaPontualResumida.Telemetrias.CollectionChanged -= TelemetriasPotuaisResumidas_CollectionChanged;
          item.ColecaoTelemetriaIntermitente.Telemetrias.CollectionChanged -= TelemetriasIntermitentes_CollectionChanged;
          item.ColecaoTelemetriaIntermitenteResumida.Telemetrias.CollectionChanged -= TelemetriasIntermitentesResumidas_CollectionChanged;
          item.ColecaoTelemetriaContinua.Telemetrias.CollectionChanged -= TelemetriasContinuas_CollectionChanged;
          item.ColecaoTelemetriaContinuaResumida.Telemetrias.CollectionChanged -= TelemetriasContinuasResumidas_CollectionChanged;
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Reset)
      {
        // ObservableCollection.Clear raises Reset without OldItems, so in that case the fallback
        // empty array makes this loop do nothing and the handlers stay attached.
        foreach (DispositivoTrabalhandoPorAplicacao item in e.OldItems ?? Array.Empty<DispositivoTrabalhandoPorAplicacao>())
        {
          // Cancela a inscrição em todas as mudancas de dispositivoTrabalhandoAplicacao
          item.ColecaoApontamentoAlarme.Alarmes.CollectionChanged -= Alarmes_CollectionChanged;
          item.ColecaoApontamentoAlarmeResumido.Alarmes.CollectionChanged -= AlarmesResumidos_CollectionChanged;
          item.ColecaoTelemetriaPontual.Telemetrias.CollectionChanged -= TelemetriasPotuais_CollectionChanged;
          item.ColecaoTelemetriaPontualResumida.Telemetrias.CollectionChanged -= TelemetriasPotuaisResumidas_CollectionChanged;
          item.ColecaoTelemetriaIntermitente.Telemetrias.CollectionChanged -= TelemetriasIntermitentes_CollectionChanged;
          item.ColecaoTelemetriaIntermitenteResumida.Telemetrias.CollectionChanged -= TelemetriasIntermitentesResumidas_CollectionChanged;
          item.ColecaoTelemetriaContinua.Telemetrias.CollectionChanged -= TelemetriasContinuas_CollectionChanged;
          item.ColecaoTelemetriaContinuaResumida.Telemetrias.CollectionChanged -= TelemetriasContinuasResumidas_CollectionChanged;
        }
      }
    }
    #region
    /// <summary>
    /// Gerencia o evento de mudança de estado dos Controladores no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void Controladores_PropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado dos Controladores no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 22/07/2022: Criado.</remarks>
    private void Controlador_PropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
        // Events without a sender are ignored.
        if (sender == null)
            return;

        // Only Controlador senders are handled, and any property change triggers the status check,
        // not one specific property name.
        if (sender is Controlador controlador) {
            // Same id as the worker objects built by CreateController.
            var controladorId = controlador.Identidade.IdentidadeDispositivo.Valor.ToString();
            var controladorWorker = WorkManagement.Worker.Controllers.FirstOrDefault(c => c.Id == controladorId);
            // A controller whose status turns true makes its device working the worker selection;
            // a false status does not clear the selection.
            if (controlador.StatusControlador.Status) {
                WorkManagement.Worker.SelectDeviceWorking(controladorId);
            }
        }
    }
    #endregion
    #region
    /// <summary>
    /// Gerencia o evento de mudança de estado dos DispositivosTrabalhando no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void DispositivoTrabalhando_PropertyChanged(Object sender, PropertyChangedEventArgs e) {
        // Only a Status change moves the marker; other property names are ignored.
        if (e.PropertyName == "Status") {
            // The handler is only attached to DispositivoTrabalhando items, so the sender cast
            // relies on that subscription.
            var dispTrabalhando = (DispositivoTrabalhando)sender;
            // The identity string links the device to the marker CreateController created for its
            // controller.
            var dispTrabalhandoId = dispTrabalhando.Identidade.Valor.ToString();
            var controlador = WorkManagement.Worker.Controllers.FirstOrDefault(c => c.Id == dispTrabalhandoId);
            var dispWorker = WorkManagement.Worker.DeviceWorkings.FirstOrDefault(dw => dw.Id == dispTrabalhandoId);

            // Devices that have no marker yet, because no controller with their identity was
            // created, are skipped.
            if (dispWorker != null) {
                // The marker takes the sensor latitude and longitude in degrees.
                dispWorker.Latitude = dispTrabalhando.Status.StatusSensorPosicao.Posicao.Latitude.ArcDegree.Value;
                dispWorker.Longitude = dispTrabalhando.Status.StatusSensorPosicao.Posicao.Longitude.ArcDegree.Value;
                // The steering angle is reset to zero on every position update.
                dispWorker.SteerAngle = 0;
                // Heading follows the position sensor, as it did when the marker was created.
                dispWorker.Heading = dispTrabalhando.Status.StatusSensorPosicao.Heading.Value;
            }
        }
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado dos DispositivosTrabalhandoPorAplicacao no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void DispositivoTrabalhandoPorAplicacao_PropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
    }
    #endregion
    #region Alarmes
    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void Alarmes_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) {
        // Only additions are drawn; Remove and Reset on the alarm collection leave the map
        // unchanged.
        if (e.Action == NotifyCollectionChangedAction.Add) {
            foreach (ApontamentoAlarme item in e.NewItems) {
                // The device identity value of the alarm is compared with the controllers, working
                // devices and per-application devices in their own identity types.
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                // The controller supplies the VisivelSecao flag tested below.
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                // The per-application device holds the visibility flag for the alarm group.
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                // The worker controller is found by the identity in string form, matching the ids
                // set in CreateController.
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // An alarm is drawn only when the alarm group is visible and the controller shows
                // sections; otherwise it is skipped.
                if (dta.ColecaoApontamentoAlarme.Visivel) {
                    if (controlador.VisivelSecao) {
                        // Adds the alarm geometry to the worker controller's summarised alarm
                        // layer.
                        dispositivoControllers.AlarmsSummarized.AddGeometry(new GeometryTelemetryAlarm(item.Geometria.Value));
                        // Redraws after each alarm, so a batch of three alarms triggers three
                        // redraws.
                        WorkManagement.ShowTelemetries(dispositivoControllers);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void AlarmesResumidos_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) {
        // Same flow as the full alarm handler, driven by the summarised alarm collection.
        if (e.Action == NotifyCollectionChangedAction.Add) {
            foreach (ApontamentoAlarmeResumido item in e.NewItems) {
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Visibility comes from the summarised alarm group instead of the full one.
                if (dta.ColecaoApontamentoAlarmeResumido.Visivel) {
                    if (controlador.VisivelSecao) {
                        // Summarised alarms go to the same AlarmsSummarized layer used by the full
                        // alarm handler.
                        dispositivoControllers.AlarmsSummarized.AddGeometry(new GeometryTelemetryAlarm(item.Geometria.Value));
                        // One redraw per added summarised alarm.
                        WorkManagement.ShowTelemetries(dispositivoControllers);
                    }
                }
            }
        }
    }

    #endregion

    #region Telemetrias
    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias Contínuas no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void TelemetriasContinuas_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
        // Add draws the new continuous telemetry, and Reset clears the continuous layer of the
        // devices owning the cleared collection.
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            // Somente insere se já existir algum ponto há ser processado.
            if(this.Shapes.Count() == 0)    return;
            // Each item is routed to the worker controller matching its device identity.
            foreach (TelemetriaContinuaGeometria item in e.NewItems)
            {
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Nothing is drawn while the continuous group is hidden for that device.
                if (dta.ColecaoTelemetriaContinua.Visivel)
                {
                    // With sections visible, each section that is on is drawn separately: an item
                    // whose three sections are on, off, on adds two geometries and redraws twice.
                    if(controlador.VisivelSecao) {
                        foreach(var secao in item.Secoes) { 
                            if (secao.Status) {
                                dispositivoControllers.TelemetryContinuos.AddGeometry(new GeometryTelemetryContinuos(secao.Geometria));
                                WorkManagement.ShowTelemetries(dispositivoControllers);
                            }
                        }
                    } else {
                        // With sections hidden, the whole item geometry is drawn as one piece and
                        // redrawn once.
                        dispositivoControllers.TelemetryContinuos.AddGeometry(new GeometryTelemetryContinuos(item.Geometria));
                        WorkManagement.ShowTelemetries(dispositivoControllers);
                    }
                }
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Reset) {
            // Reset carries no items, so the owning per-application devices are found by comparing
            // their continuous collection with the sender by reference.
            foreach (DispositivoTrabalhandoPorAplicacao item in DispositivosTrabalhandoPorAplicacao.Where(d => d.ColecaoTelemetriaContinua.Telemetrias == sender))
            {
                var id = item.Identidade.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Clears the controller's continuous layer and redraws so the cleared data
                // disappears.
                dispositivoControllers.ResetTelemetryContinuos();
                WorkManagement.ShowTelemetries(dispositivoControllers);
            }
        }
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias Continuas Resumida no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void TelemetriasContinuasResumidas_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
        // As in the continuous handler, Add is ignored while this control has no shapes.
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            // Somente insere se já existir algum ponto há ser processado.
            if (this.Shapes.Count() == 0) return;
            // Summarised continuous items are drawn whatever the group visibility or section
            // flags.
            foreach (TelemetriaContinuaResumidaGeometria item in e.NewItems)
            {
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Each item adds one geometry to the summarised continuous layer and triggers one
                // redraw.
                dispositivoControllers.TelemetryContinuosSummarized.AddGeometry(new GeometryTelemetryContinuos(item.Geometria));
                WorkManagement.ShowTelemetries(dispositivoControllers);
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            // The cleared collection is matched by reference to find its per-application devices.
            foreach (DispositivoTrabalhandoPorAplicacao item in DispositivosTrabalhandoPorAplicacao.Where(d => d.ColecaoTelemetriaContinuaResumida.Telemetrias == sender))
            {
                var id = item.Identidade.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Reset calls the same ResetTelemetryContinuos as the full continuous handler.
                dispositivoControllers.ResetTelemetryContinuos();
                WorkManagement.ShowTelemetries(dispositivoControllers);
            }
        }
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias Intermitentes no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void TelemetriasIntermitentes_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
        // Intermittent telemetry is drawn without the shape check that the continuous handlers
        // make.
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            foreach (TelemetriaIntermitente item in e.NewItems)
            {
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Hidden intermittent groups are skipped item by item.
                if (dta.ColecaoTelemetriaIntermitente.Visivel)
                {
                    // Each item adds one geometry to the intermittent layer and redraws once.
                    dispositivoControllers.TelemetryIntermittents.AddGeometry(new GeometryTelemetryIntermittent(item.Geometria));
                    WorkManagement.ShowTelemetries(dispositivoControllers);
                }
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            // The devices owning the cleared intermittent collection are found by reference
            // comparison with the sender.
            foreach (DispositivoTrabalhandoPorAplicacao item in DispositivosTrabalhandoPorAplicacao.Where(d => d.ColecaoTelemetriaIntermitente.Telemetrias == sender))
            {
                var id = item.Identidade.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Clears the intermittent layer and redraws.
                dispositivoControllers.ResetTelemetryIntermittents();
                WorkManagement.ShowTelemetries(dispositivoControllers);
            }
        }
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias Intermitentes Resumidas no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void TelemetriasIntermitentesResumidas_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
        // Summarised intermittent items can each carry several geometries.
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            foreach (TelemetriaIntermitenteResumida item in e.NewItems)
            {
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // The summarised intermittent group's own visibility flag decides whether the item
                // is drawn.
                if (dta.ColecaoTelemetriaIntermitenteResumida.Visivel)
                {
                    // Every geometry of the item is added before a single redraw, so an item with
                    // four geometries adds four and redraws once.
                    foreach(var geo in item.Geometria) {
                        dispositivoControllers.TelemetryIntermittentsSummarized.AddGeometry(new GeometryTelemetryIntermittent(geo));
                    }
                    WorkManagement.ShowTelemetries(dispositivoControllers);
                }
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            // Reset uses the same reference lookup on the summarised intermittent collection.
            foreach (DispositivoTrabalhandoPorAplicacao item in DispositivosTrabalhandoPorAplicacao.Where(d => d.ColecaoTelemetriaIntermitenteResumida.Telemetrias == sender))
            {
                var id = item.Identidade.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Reset calls the same ResetTelemetryIntermittents as the full intermittent
                // handler.
                dispositivoControllers.ResetTelemetryIntermittents();
                WorkManagement.ShowTelemetries(dispositivoControllers);
            }
        }
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias Pontuais no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void TelemetriasPotuais_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) {
        // Point telemetry follows the same Add and Reset pattern as the intermittent handler.
        if (e.Action == NotifyCollectionChangedAction.Add) {
            foreach (TelemetriaPontual item in e.NewItems) {
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // A point is drawn only while the point group is visible for its device.
                if (dta.ColecaoTelemetriaPontual.Visivel) {
                    // Each point adds one geometry from the item's Geometria value, followed by
                    // one redraw.
                    dispositivoControllers.TelemetryPontuals.AddGeometry(new GeometryTelemetryPontual(item.Geometria.Value));
                    WorkManagement.ShowTelemetries(dispositivoControllers);
                }
            }
        } else if (e.Action == NotifyCollectionChangedAction.Reset) {
            // The devices owning the cleared point collection are found by reference comparison
            // with the sender.
            foreach (DispositivoTrabalhandoPorAplicacao item in DispositivosTrabalhandoPorAplicacao.Where(d => d.ColecaoTelemetriaPontual.Telemetrias == sender)) {
                var id = item.Identidade.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Clears the point layer and redraws.
                dispositivoControllers.ResetTelemetryPontuals();
                WorkManagement.ShowTelemetries(dispositivoControllers);
            }
        }
    }

    /// <summary>
    /// Gerencia o evento de mudança de estado das Telemetrias Pontuais Resumidas no ObservableCollection.
    /// </summary>
    /// <param name="sender">Objeto enviado para o evento.</param>
    /// <param name="e">Valor enviado pelo objeto.</param>
    /// <remarks>> 23/11/2021: Criado.</remarks>
    private void TelemetriasPotuaisResumidas_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) {
        // Summarised point items can each carry several point geometries.
        if (e.Action == NotifyCollectionChangedAction.Add) {
            foreach (TelemetriaPontualResumida item in e.NewItems) {
                var id = item.Identidade.IdentidadeDispositivoAplicando.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // The summarised point group's visibility flag gates the drawing.
                if (dta.ColecaoTelemetriaPontualResumida.Visivel) {
                    // Each point's Value is added to the summarised point layer, and the
                    // controller is redrawn once after the loop.
                    foreach (var geo in item.Geometria) {
                        dispositivoControllers.TelemetryPontualsSummarized.AddGeometry(new GeometryTelemetryPontual(geo.Value));
                    }
                    WorkManagement.ShowTelemetries(dispositivoControllers);
                }
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Reset) {
            // Reset finds the owners of the cleared summarised point collection by reference.
            foreach (DispositivoTrabalhandoPorAplicacao item in DispositivosTrabalhandoPorAplicacao.Where(d => d.ColecaoTelemetriaPontualResumida.Telemetrias == sender)) {
                var id = item.Identidade.IdentidadeDispositivo.Valor;
                var controlador = Controladores.FirstOrDefault(c => c.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoTrabalhando = DispositivosTrabalhando.FirstOrDefault(dt => dt.Identidade.Valor == id);
                var dta = DispositivosTrabalhandoPorAplicacao.FirstOrDefault(d => d.Identidade.IdentidadeDispositivo.Valor == id);
                var dispositivoFim = DeviceWorkings.FirstOrDefault(dw => dw.Id.Split(';')[0] == id.ToString());
                var dispositivoControllers = WorkManagement.Worker.Controllers.FirstOrDefault(dw => dw.Id == id.ToString());

                // Reset calls the same ResetTelemetryPontuals as the full point handler.
                dispositivoControllers.ResetTelemetryPontuals();
                WorkManagement.ShowTelemetries(dispositivoControllers);
            }
        }
    }
    #endregion

    }
}
